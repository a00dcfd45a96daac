/*
 * Connects the game client to a match server over TCP and swaps small binary frames with it.
 * CommunicationScript is a singleton that lives across scenes. OnConnect resolves the host,
 * connects, writes a Connect frame and starts two coroutines that run while isRunning is set:
 * RunListener reads frames into RawNetworkData, and RunSender flushes frames that SendMessage
 * queued. Received frames are applied at once if they are position updates during play; all others
 * wait in receivedCommands until FixedUpdate dispatches them. Each frame is a length byte, a
 * command byte and a dataInfo byte that picks the payload class through SerializationUtillity, or
 * 0xFF for no payload. CloseConnection clears isRunning, which ends both loops.
 */
using UnityEngine;
using System.Text;

using System.Linq;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Net;
using System.Collections.Concurrent;

using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Owns the socket, both message lists and the scene-change flags that tie matchmaking to the
/// loaded play scene. The menu, the level manager and the power-up manager are called directly from
/// the dispatch methods.
/// </summary>
public class CommunicationScript : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy of the object destroys itself, so static callers such
	/// as UpdatePlayerStats reach the surviving one.
	/// </summary>
	public static CommunicationScript instance ;
	public MenuSceneScript menuScript ;
	public Text txtStatus ;

	/// <summary>
	/// Created anew by each OnConnect, using the address family of the first resolved address.
	/// </summary>
	private TcpClient clientSocket;
	private NetworkStream serverStream;

	/// <summary>
	/// Both coroutines loop on this flag and SendMessage drops everything while it is false, so
	/// clearing it is how the connection is stopped.
	/// </summary>
	public bool isRunning ;
	private bool isInDuel;
	public bool isLoggedIn ;
	/// <summary>
	/// Set by StartDuel and read by OnLevelWasLoaded once the play scene is up; the two flags pick
	/// an online match or a match against the AI.
	/// </summary>
	private bool isLoadingSceneToPlay ;
	[NonSerialized]
	public bool isLoadingSceneToPlayWithAI ;
	public bool isLeader ;
	/// <summary>
	/// Gates position updates in RunListener and every duel update in ProcessDuelUpdate; it also
	/// decides whether a lost server ends a duel or only changes the menu status.
	/// </summary>
	public bool isPlayingRightNow ;

	/// <summary>
	/// Already serialized frames, in the order SendMessage added them; RunSender empties it into a
	/// snapshot under a lock.
	/// </summary>
	private List<byte[]> commandsQueue = new List<byte[]>();
	/// <summary>
	/// Filled by the listener and emptied by ProcessRecievedCommands after each dispatch pass.
	/// </summary>
	private List<RawNetworkData> receivedCommands = new List<RawNetworkData>();
	/// <summary>
	/// Poll delays when nothing is waiting: seconds for the coroutines, milliseconds for the thread
	/// loop. A wait this short still lasts at least one frame, since a coroutine resumes no more
	/// than once per frame.
	/// </summary>
	private float sleepTimeListener = 0.0007f ;
	private float sleepTimeSender = 0.01f ;
	private int sleepTimeListenerThread = 2;
	/// <summary>
	/// Kept only when OnConnect got the connection running; OnConnectConfirmation calls it once and
	/// clears it when the server confirms the login.
	/// </summary>
	private Action connectCallback ;

	void Awake(){
		Application.targetFrameRate = 60 ;
		if(instance == null){
			instance = this ;
			DontDestroyOnLoad(this.gameObject);
		}
		else if(instance != this){
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Dispatch runs in FixedUpdate, so received commands are handled at the physics rate rather
	/// than once per rendered frame.
	/// </summary>
	void FixedUpdate() {
		if(Input.GetKeyDown(KeyCode.Q)){
			CloseConnection();
		}
		ProcessRecievedCommands();
	}

	/// <summary>
	/// Runs after each scene load; the flags set by StartDuel decide whether the new scene is the
	/// start of an online match or of an AI match.
	/// </summary>
	void OnLevelWasLoaded(int level){
		if(isLoadingSceneToPlay){
			isPlayingRightNow = true ;
			isLoadingSceneToPlay = false ;
			ReadyToPlayData data = new ReadyToPlayData();
			data.myActivatedPowerUps = PlayerData.GetSetMyActivatedPowerUps();
			// Tells the server this client is in the play scene and which power-ups it brings; the
			// AI navigation objects are removed because the opponent is a remote player.
			SendMessage(NetworkCommand.ReadyToPlay, data);
			AI_Navigation[] nav = FindObjectsOfType<AI_Navigation>();
			for(int i=0;i<nav.Length;i++){
				nav[i].DestroyMe();
			}
		}
		else if(isLoadingSceneToPlayWithAI){
			isLoadingSceneToPlayWithAI = false ;
			// The return value is discarded here and ApplyGameRulesWithAI sets the match up
			// locally, with nothing sent to the server.
			PlayerData.GetSetMyActivatedPowerUps();
			LevelManagerScript.instance.ApplyGameRulesWithAI();
		}
	}

	/// <summary>
	/// Connects, sends the login frame and starts the loops. Every failure, whether DNS, timeout,
	/// connect or write, lands in the catch, which restores the menu buttons. The finally block
	/// calls callback at once when the connection did not start; otherwise it defers the call to
	/// the server's confirmation.
	/// </summary>
	public void OnConnect(string hostname , Action callback = null){
		try{
			txtStatus.text = "Connecting to the arena...";

			Debug.Log("hostname : "+hostname);

			// hostname is not IP but hostname to especially work with IOS since it requires ipv6
			IPHostEntry hostInfo = Dns.GetHostEntry(hostname);
			IPAddress serverAddress = null;
			int ipAddressListLength = hostInfo.AddressList.Length;

			// An empty address list is turned into a SocketException so that the shared catch
			// handles it like any other connection failure.
			if(ipAddressListLength == 0)
				throw new SocketException((int)SocketError.HostNotFound);

			// Only the first resolved address is tried; no other entries are attempted when it
			// fails.
			IPAddress hostAddr = hostInfo.AddressList[0];

			Debug.Log("addr Family: "+ hostAddr.AddressFamily);
			Debug.Log("addr IP : "+ hostAddr.ToString());

			if(hostAddr.AddressFamily == AddressFamily.InterNetworkV6){
				clientSocket = new TcpClient(AddressFamily.InterNetworkV6);
				serverAddress = hostAddr;
			}else{
				clientSocket = new TcpClient(AddressFamily.InterNetwork);
				serverAddress = hostAddr;
			}

			// The server port is fixed at 10343.
			var result = clientSocket.BeginConnect(serverAddress, 10343, null, null);
			// Waits at most 3 seconds for the connection; on timeout the socket is closed and the
			// arena is shown unreachable, without starting the listener or sender.
			var success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3));
			if (!success)
			{
				clientSocket.Close();
				throw new SocketException((int)SocketError.TimedOut);
			}

			clientSocket.EndConnect(result);

			// Nagle's algorithm is switched off so small frames leave at once. Writes fail after
			// 6.5 seconds, while a receive timeout of 0 means reads never time out.
			clientSocket.NoDelay = true;
			clientSocket.SendTimeout = 6500;
			clientSocket.ReceiveTimeout = 0;

			serverStream = clientSocket.GetStream();

			ConnectData data = new ConnectData();
			data.name = PlayerData.MyName;
			data.id = PlayerData.ID;
			data.rank = PlayerData.Rank;
			data.scores = PlayerData.Points;
			data.wins	= PlayerData.Wins;
			data.losses = PlayerData.Losses;
			data.mapId = PlayerData.UnlockedMapId;
			// The client's protocol version travels in the login frame; a reply with isConnected
			// false leads OnConnectConfirmation to ask the player to update.
			data.version = SerializationUtillity.version;

			RawNetworkData rawdata = new RawNetworkData();
			rawdata.SetCommand(NetworkCommand.Connect);
			rawdata.data = data;
			byte[] outStream = rawdata.SerializeClass();

			// The login frame is written directly, before the sender loop exists, so it always
			// goes out ahead of any queued frame.
			serverStream.Write(outStream,0,outStream.Length);
			serverStream.Flush();

			isRunning = true ;
			StartCoroutine(RunListener());
			StartCoroutine(RunSender());
		}
		catch{
			txtStatus.text = "Arena unreachable";
			menuScript.SetMultiplayerButtons(true);
			menuScript.chooseServer.SetActive(false);
			Debug.Log("Server unreachable");
		}
		finally{
			if(callback!=null){
				if(!isRunning){
					callback();
				}else{
					connectCallback = callback;
				}
			}
		}
	}

	public void OnFindMatch(bool checkForAI){
		DuelData data = new DuelData();
		data.opponentName = PlayerData.MyName;
		data.opponentRank = PlayerData.Rank;
		data.isAI = checkForAI;

		SendMessage(NetworkCommand.FindMatch , data);
	}

	/// <summary>
	/// Clears the login flags and isRunning before closing, so the loops stop at their next check
	/// and later SendMessage calls return early. Calling it with no socket yet does nothing beyond
	/// resetting the flags.
	/// </summary>
	public void CloseConnection(){
		PlayerData.isLoggedIn = false;		
		isLoggedIn = false;
		isRunning = false ;
		if(clientSocket!=null)
			clientSocket.Close();
		if(serverStream!=null)
			serverStream.Close();
	}
	
	/// <summary>
	/// A thread-style form of the listener: it blocks with Thread.Sleep and applies position
	/// updates whatever isPlayingRightNow says. Any exception ends the loop and closes the socket,
	/// and the closing is logged under the component's object name.
	/// </summary>
	void RunListenerThread(){
		try{
			while(isRunning){
				serverStream = clientSocket.GetStream();
				if(serverStream.DataAvailable){
					RawNetworkData rawData = new RawNetworkData();
					rawData.DeserializeClass(serverStream);
					if(rawData.networkCommand == NetworkCommand.UpdatePosition){
						LevelManagerScript.instance.UpdateOpponentPosition((PositionData)rawData.data);
					}else{
						lock (receivedCommands) {
							receivedCommands.Add(rawData);
						}
					}
				}else{
					Thread.Sleep(sleepTimeListenerThread);
				}
			}
		}
		catch(Exception ex){
			Debug.Log(string.Format("RunListener : Client {0} dropped with exception : {1}",name , ex.ToString()));
			try{
				clientSocket.Close();
				Debug.Log(string.Format("RunListener : Socket for player {0} closed",name));
			}
			catch(Exception ex1){
				Debug.Log(string.Format("RunListener : Unable to close socket for player {0} with Exception : {1}",name , ex1.ToString()));
			}
		}
	}

	 /// <summary>
	 /// Runs on the main thread. DeserializeClass blocks there until a whole frame has arrived. A
	 /// read failure calls ServerUnreachable, which clears isRunning, so the continue leaves the
	 /// loop.
	 /// </summary>
	 IEnumerator RunListener(){
		serverStream = clientSocket.GetStream();
		while(isRunning){
			if(serverStream.DataAvailable){
				RawNetworkData rawData = new RawNetworkData();
				try{
					rawData.DeserializeClass(serverStream);
				}
				catch{
					ServerUnreachable();
					continue;
				}
				// Position updates that arrive outside play are queued, but the dispatch switch
				// has no case for them, so they are dropped when the list is cleared.
				if(rawData.networkCommand == NetworkCommand.UpdatePosition && isPlayingRightNow){
					LevelManagerScript.instance.UpdateOpponentPosition((PositionData)rawData.data);
				}else{
					lock (receivedCommands) {
						receivedCommands.Add(rawData);
					}
				}
			}else{
				yield return new WaitForSeconds(sleepTimeListener);;
			}
		}
	}

	 /// <summary>
	 /// Yields only while the queue is empty. A snapshot taken under the lock is sent in order, and
	 /// any frames left in it when isRunning turns false are never sent.
	 /// </summary>
	 IEnumerator RunSender(){
		while(isRunning){
			if(commandsQueue.Count > 0){
				
				byte[][] queue = null ;

				lock (commandsQueue) {
					queue = commandsQueue.ToArray();
					commandsQueue.Clear();
				}
				int count = queue.Length ;
				for(int i=0 ; i<count && isRunning ;i++){
					byte[] sendBytes = queue[i];
					// Written under the stream's lock as forced sends are, so the bytes of two frames
					// do not interleave; a failed write leaves the server unreachable.
					ForcedSendMessage(sendBytes);
				}
			}else{
				yield return new WaitForSeconds(sleepTimeSender);
			}
		}
	}

	/// <summary>
	/// Writes at once, bypassing commandsQueue, so a forced frame can overtake frames still waiting
	/// in the queue. A write error, including the 6.5 second send timeout, calls ServerUnreachable.
	/// </summary>
	private void ForcedSendMessage(byte[] sendBytes){
		try{
			lock (serverStream) {
				serverStream.Write(sendBytes, 0, sendBytes.Length);
			}
		}
		catch {
			ServerUnreachable();
		}
	}

	/// <summary>
	/// Dispatches the Count entries present at the start, then clears the whole list. Commands with
	/// no case here, such as UpdatePosition or ReadyToPlay, are discarded without effect.
	/// </summary>
	void ProcessRecievedCommands(){
		if (receivedCommands.Count > 0) {
			List<RawNetworkData> temList = receivedCommands ;
			int size = temList.Count ;
			for (int i=0 ; i<size ; i++) {
				RawNetworkData rawData = temList[i];
				switch(rawData.networkCommand){
				case NetworkCommand.Connect :
					OnConnectConfirmation((ConnectData)rawData.data);
					break ;
				case NetworkCommand.StartDuel :
					StartCoroutine(StartDuel((DuelData)rawData.data));
					break;
				case NetworkCommand.Message :
					ReceievedMessage((MessageData)rawData.data);
					break;
				case NetworkCommand.EndDuel :
					ReceiveEndDuel((EndDuelData)rawData.data);
					break;
				// A FindMatch reply carrying DuelData starts a duel against the AI; if the server
				// sent it with dataInfo 0xFF the payload stays null and matchmaking goes on.
				case NetworkCommand.FindMatch:
					OnUnableToFindMatch((DuelData)rawData.data);
					break;
				case NetworkCommand.GameRules:
					LevelManagerScript.instance.ApplyGameRules((GameRules)rawData.data);
					break;
				case NetworkCommand.DuelUpdate:
					ProcessDuelUpdate((DuelUpdate)rawData.data);
					break;
				case NetworkCommand.FacebookOnlineCheck:
					menuScript.ManagePlayersOnlineResult(((FacebookIdsInfo)rawData.data).results);
					break;
				case NetworkCommand.ChallengePlayer:
					menuScript.OnChallengeReceived((ChallengeInfo)rawData.data);
					break;
				case NetworkCommand.NotOnlineChallengePlayer:
					menuScript.NotOnlineFacebookChallengeReceived(((ChallengeInfo)rawData.data).playerId);
					break;
				case NetworkCommand.UccupiedChallengePlayer:
					menuScript.OccupiedFacebookChallengeReceived(((ChallengeInfo)rawData.data).playerId);
					break;
				case NetworkCommand.DeclineChallengePlayer:
					menuScript.OnDeclinedChallengeReceived((ChallengeInfo)rawData.data);
					break;

				}
			}
			receivedCommands.Clear();
		}
	}

	/// <summary>
	/// Serializes cmd with data and either queues the frame or writes it at once. When data is
	/// null, dataInfo is forced to 0xFF so that no payload bytes follow. For example,
	/// SetLookingForOpponent maps to dataInfo 0 by default, but sent with null it becomes a
	/// two-byte-body frame of length 3.
	/// </summary>
	public void SendMessage(NetworkCommand cmd , ISerializable data , bool force=false)
	{
		if(!isRunning){
			return ;
		}

		// A socket the runtime reports as disconnected shuts the whole connection down, and this
		// message is dropped.
		if (clientSocket.Connected == false) 
		{
			CloseConnection();
			return ;
		}

		RawNetworkData rawData = new RawNetworkData();
		
		rawData.SetCommand(cmd);
		rawData.data = data;
		if(data==null){
			rawData.dataInfo = 0xFF;
		}
		if(force){
			ForcedSendMessage(rawData.SerializeClass());
		}else{
			commandsQueue.Add(rawData.SerializeClass());
		}
	}

	 /// <summary>
	 /// Shows the opponent, counts down and loads the play scene; the flags it sets are read by
	 /// OnLevelWasLoaded when the scene arrives. isAI is true only when reached through
	 /// OnUnableToFindMatch.
	 /// </summary>
	 IEnumerator StartDuel(DuelData duelData , bool isAI = false){
		AudioManager.PlaySound(Sounds.OpponentFound, 1f);
		if(duelData.isChallenge){
		   menuScript.friendsWindow.gameObject.SetActive(false);
			menuScript.multiplayerWindow.gameObject.SetActive(true);
			menuScript.imgMultiplayerMapImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}",duelData.mapID));
			menuScript.txtMulitplayerMapName.text = PlayerData.MapIdToName(duelData.mapID);
			menuScript.HideSideMenu();
		}
		Debug.Log("StartDuel is AI : " + isAI);
		isLoadingSceneToPlay = !isAI ;
		isLoadingSceneToPlayWithAI = isAI ;

		PlayerData.OpponentName = duelData.opponentName;
		PlayerData.OpponentRank = duelData.opponentRank;
		PlayerData.OpponentWins = duelData.opponentWins;
		PlayerData.OpponentLosses = duelData.opponentLosses;
		PlayerData.OpponentId = duelData.opponentId;

		// The look of an AI opponent is cached per opponent name as drone, body and base indexes,
		// so an AI that returns under the same name keeps its drone. Challenges and online
		// opponents use the indexes the server sent.
		if(isAI && !duelData.isChallenge){
			if(!PlayerData.cachedAIs.ContainsKey(duelData.opponentName)){
				PlayerData.OpponentDroneProfile = DroneData.GetAIDroneProfile();
				PlayerData.cachedAIs.Add(duelData.opponentName, new byte[]{
					(byte)PlayerData.OpponentDroneProfile.droneIndex,
					(byte)PlayerData.OpponentDroneProfile.currentBodyIndex,
					(byte)PlayerData.OpponentDroneProfile.currentBaseIndex
				});
			}else{
				byte[] info = PlayerData.cachedAIs[duelData.opponentName];
				PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(info[0] , info[1] , info[2]);
			}
		}else{
			PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(duelData.opponentDroneIndex , duelData.opponentBodyIndex , duelData.opponentBaseIndex);
		}

		menuScript.PopulateMultiplayerOpponent(duelData.opponentName , duelData.opponentRank , duelData.opponentWins , duelData.opponentLosses , PlayerData.OpponentDroneProfile);

		if(!duelData.isChallenge){
			menuScript.SendMixpanelOpponentFound(isAI);
		}

		// The loop shows 5 down to 0 with one second between each, so the scene load starts about
		// six seconds after the opponent is found.
		int seconds = 5;
		while(seconds >= 0){
			txtStatus.text = string.Format("{0}{1}Battle starts in {2} sec" , duelData.isChallenge ? string.Empty : "Opponent Found!" , Environment.NewLine , seconds);
			seconds --;
			yield return new WaitForSeconds(1f);
		}
		// The scene name is built from the map id, for example mapID 3 gives PlayScene_3.
		menuScript.LoadScene(string.Format("PlayScene_{0}" , duelData.mapID));
	}

	private void ReceievedMessage(MessageData messageData){
		Debug.Log("ReceievedMessage : "+messageData.message);
	}

	/// <summary>
	/// Handles the server's reply to the Connect frame. If the multiplayer window is open, the
	/// client asks for an opponent; otherwise it only marks itself free to be challenged. Both
	/// messages carry no payload.
	/// </summary>
	private void OnConnectConfirmation(ConnectData connectData){
		if(connectData.isConnected){
			isLoggedIn = true ;
			txtStatus.text = "Looking for opponent...";
			menuScript.SetMultiplayerButtons(true);
			if(menuScript.multiplayerWindow.gameObject.activeSelf){
				SendMessage(NetworkCommand.SetLookingForOpponent , null);
			}else{
				SendMessage(NetworkCommand.SetAvailableToChallenge , null);
			}
			if(connectCallback!=null){
				connectCallback();
				connectCallback = null;
			}
		}else{
			isLoggedIn = false ;
			txtStatus.text = "You must update to the latest version of Drone Wars to play against other players";
		}
	}

	/// <summary>
	/// A non-null DuelData means the server paired the player with the AI. A null one restarts the
	/// search unless the menu is already waiting.
	/// </summary>
	private void OnUnableToFindMatch(DuelData duelData){
		if(duelData!=null){
			StartCoroutine(StartDuel(duelData , true));
		}else{
			if(!menuScript.isWaitingOpponent)
				menuScript.StartLookingForOpponent();
		}
	}

	void OnApplicationQuit(){
		CloseConnection();
	}

	/// <summary>
	/// Measures how long the app was suspended. The time stamp is saved on pause, except during an
	/// ad video. On resume after an ad, the stamp is renewed instead of checked, so the time spent
	/// in the ad never counts.
	/// </summary>
	void OnApplicationPause(bool state){
		if(state){
			if(MenuSceneScript.isInAdVideo){
				return ;
			}
			PlayerPrefs.SetString("SuspendTimeStamp" , PlayerData.ToUnixTime(DateTime.Now).ToString());
		}else{
			if(MenuSceneScript.isInAdVideo){
				MenuSceneScript.isInAdVideo = false;
				PlayerPrefs.SetString("SuspendTimeStamp" , PlayerData.ToUnixTime(DateTime.Now).ToString());
			}else{
				long endTimestamp = PlayerData.ToUnixTime(DateTime.Now);
				// If no stamp was saved, the current time is used, so the gap is 0 and no restart
				// happens.
				long suspendTimestamp = long.Parse(PlayerPrefs.GetString("SuspendTimeStamp" , PlayerData.ToUnixTime(DateTime.Now).ToString())) ;
				// When the gap exceeds reconnectThreshold (in the units of ToUnixTime), the
				// persistent singletons are destroyed and the Splash scene is loaded, which starts
				// the app over with a fresh connection.
				if(endTimestamp - suspendTimestamp > PlayerData.reconnectThreshold){
					CloseConnection();
					DestroyImmediate(WebCommunication.instance.gameObject);
					DestroyImmediate(AudioManager.instance.gameObject);
					DestroyImmediate(this.gameObject);
					SceneManager.LoadScene("Splash");
				}
			}
		}
	}

	/// <summary>
	/// Applies one duel event from the server to the opponent's side of the level. Contexts with no
	/// case, such as RotatingPlatformUpdate, are ignored.
	/// </summary>
	private void ProcessDuelUpdate(DuelUpdate data){
		if(!isPlayingRightNow)
			return ;

		switch(data.context){
			case DuelUpdateContext.RemainingTime: {
				LevelManagerScript.instance.UpdateTimer(data.remainingTime);
				LevelManagerScript.instance.opponentDrone.UpdateStun();
				LevelManagerScript.instance.myDrone.UpdateStun();
				break;
			}
			case DuelUpdateContext.Hit: {
				LevelManagerScript.instance.DealDamageOpponent(data);
				break;
			}
			case DuelUpdateContext.HitEachOther: {
				LevelManagerScript.instance.DealDamageEachOther(data);
				break;
			}
			case DuelUpdateContext.CrateAttached: {
				LevelManagerScript.instance.AttachCrateToOpponent(data.crateId);
				break;
			}
			case DuelUpdateContext.CrateDelivered: {
				LevelManagerScript.instance.DeliverOpponentCrate(data.crateId, data.crateZoneId ,data.deliveredCrates,data.sessionPoints);
				break;
			}
			case DuelUpdateContext.SpawnCrate: {
				LevelManagerScript.instance.GenerateCrate(new Vector2(data.crateCoordinates_x,data.crateCoordinates_y),data.crateId);
				break;
			}
			case DuelUpdateContext.GoodCollected: {
				LevelManagerScript.instance.OpponentCollectedPoint(data.goodId, data.sessionPoints);
				break;
			}
			case DuelUpdateContext.OpponentUnreachable: {
				OpponentUnreachable();
				break;
			}
			case DuelUpdateContext.ActivatePowerUp:{
				PowerUpsManager.instance.ActivateOpponentPowerUp((PowerUpType)data.powerUpType , data.powerUpLevel);
				break;
			}
			case DuelUpdateContext.DeactivatePowerUp:{
				PowerUpsManager.instance.DeactivateOpponentPowerUp(data.powerUpType);
				break;
			}
			case DuelUpdateContext.UsePowerUp:{
				PowerUpsManager.instance.UseOpponentPowerUp(data);
				break;
			}
			case DuelUpdateContext.StopPowerUp:{
				PowerUpsManager.instance.StopPowerUpOnOpponent(data);
				break;
			}
			case DuelUpdateContext.ReserveGood:{
				LevelManagerScript.instance.ReserveGoodForOpponent(data.goodId);
				break;
			}
			case DuelUpdateContext.ReservePowerUp:{
				LevelManagerScript.instance.ReservePowerUpForOpponent(data.powerUpId);
				break;
			}
			case DuelUpdateContext.ReSpawn:{
				LevelManagerScript.instance.opponentDrone.RespawnMe();
				break;
			}
			case DuelUpdateContext.PlantTNT:{
				PowerUpsManager.instance.PlantTNTBomb(PlayerType.Opponent);
				break;
			}
			case DuelUpdateContext.ExplodeTNT:{
				PowerUpsManager.instance.ExplodeTNTBomb();
				break;
			}
			case DuelUpdateContext.MoveCrate:{
				LevelManagerScript.instance.SetMovingCrates(data.movingCrates);
				break;
			}
			case DuelUpdateContext.SpawnPowerUP:{
				LevelManagerScript.instance.GeneratePowerUp(new Vector2(data.powerUpCoordinate_x,data.powerUpCoordinate_y),data.powerUpId);
				break;
			}
			case DuelUpdateContext.PowerUpCollected:{
				LevelManagerScript.instance.RemovePowerUp(data.powerUpId);
				break;
			}
		}
	}

	/// <summary>
	/// The check on the game-over menu makes only the first report end the duel. That report sends
	/// EndDuel, stops control and shows the result screen.
	/// </summary>
	private void OpponentUnreachable(){
		Debug.Log("Opponnent is unreachable");
		if(LevelManagerScript.instance.GameOveMenu.activeSelf){
			return ;
		}
		SendEndDuel(EndDuelType.OpponentUnreachable);
		LevelManagerScript.instance.StopAllControl();
		LevelManagerScript.instance.duelEndType = EndDuelType.OpponentUnreachable ;
		LevelManagerScript.instance.ShowGameOverMenu(null);
	}

	/// <summary>
	/// Closes the connection first, so isRunning is false before anything else runs and both loops
	/// stop.
	/// </summary>
	private void ServerUnreachable(){
		Debug.Log("Server is unresponsive");
		CloseConnection();
		// Outside a duel the menu's status tells of it.
		if(!isPlayingRightNow){
			txtStatus.text = "Arena unreachable";
			return ;
		}
		LevelManagerScript.instance.StopAllControl();
		LevelManagerScript.instance.duelEndType = EndDuelType.ServerLost;
		LevelManagerScript.instance.ShowGameOverMenu(null);
	}

	/// <summary>
	/// Fills the fields from the receiver's viewpoint: this client's crates and health go in the
	/// opponent fields, the other drone's in the my fields. Health is cast to a byte, so only its
	/// low 8 bits are kept.
	/// </summary>
	public void SendEndDuel(EndDuelType endType){
		Debug.Log("SendEndDuel method : "+endType);
		ControlScript myDrone = LevelManagerScript.instance.myDrone ;
		ControlScript opponentDrone = LevelManagerScript.instance.opponentDrone ;
		SendMessage(NetworkCommand.EndDuel , new EndDuelData(){
			opponentDeliveredCrates = myDrone.deliveredCrates ,
			myDeliveredCrates = opponentDrone.deliveredCrates ,
			opponentHealth = (byte)myDrone.health ,
			myHealth = (byte)opponentDrone.health ,
			type = endType
		});
	}

	/// <summary>
	/// The sender wrote the sudden-death result from its own side, so a win and a loss are swapped
	/// to read from this side. The other end types are symmetric and pass through unchanged.
	/// </summary>
	private void ReceiveEndDuel(EndDuelData data){
		LevelManagerScript.instance.StopAllControl();
		if(data.type ==  EndDuelType.SuddenDeathLoose){
			data.type = EndDuelType.SuddenDeathWin ;
		}else if(data.type == EndDuelType.SuddenDeathWin){
			data.type = EndDuelType.SuddenDeathLoose ;
		}
		LevelManagerScript.instance.ShowGameOverMenu(data);
		Debug.Log("ReceiveEndDuel : "+ data.type);
	}

	/// <summary>
	/// Sends the stats only when a logged-in instance exists; otherwise nothing is queued and no
	/// error is raised.
	/// </summary>
	public static void UpdatePlayerStats(){
		if(instance!=null && instance.isLoggedIn)
		instance.SendMessage(NetworkCommand.PlayerDataUpdate , new PlayerDataUpdate(){
			rank = PlayerData.Rank , 
			points = PlayerData.Points ,
			wins	= PlayerData.Wins ,
			losses = PlayerData.Losses ,
			mapId = PlayerData.UnlockedMapId,
			droneIndex = (byte)PlayerData.SelectedDroneIndex ,
			bodyIndex = (byte)PlayerData.SelectedDrone.Body.partIndex ,
			baseIndex = (byte)PlayerData.SelectedDrone.Base.partIndex
		});
	}
	
}

/// <summary>
/// Maps each command to the byte that picks its payload class, and maps that byte back to a new
/// instance when a frame is read. The two switches must agree with the server.
/// </summary>
public static class SerializationUtillity{

	/// <summary>
	/// Sent in ConnectData so the server can refuse an outdated client.
	/// </summary>
	public static UInt16 version = 1 ;

	/// <summary>
	/// Value 6 and anything above 16 return null, so DeserializeClass then throws and the listener
	/// treats the frame as a lost server. Values 12 to 16 all give ChallengeInfo.
	/// </summary>
	public static ISerializable GetNewInstance(byte dataInfo){
		switch(dataInfo){
		case 0 :
			return new ConnectData();
		case 1:
			return new DuelData();
		case 2 :
			return new PositionData();
		case 3 :
			return new MessageData();
		case 4:
			return new EndDuelData();
		case 5 :
			return new ReadyToPlayData();
		case 7 :
			return new GameRules();
		case 8:
			return new DuelUpdate();
		case 9:
			return new PlayerDataUpdate();
		case 10:
			return new AI_PlayerDataUpdate();
		case 11:
			return new FacebookIdsInfo();
		case 12:
			return new ChallengeInfo();
		case 13:
			return new ChallengeInfo();
		case 14:
			return new ChallengeInfo();
		case 15:
			return new ChallengeInfo();
		case 16:
			return new ChallengeInfo();
		}
		return null ;
	}

	/// <summary>
	/// All five challenge commands share payload 12. Commands without a case fall through to 0,
	/// which is the ConnectData payload, unless SendMessage then overrides it with 0xFF for null
	/// data.
	/// </summary>
	public static byte CommandToDataInfo(NetworkCommand cmd){
		switch(cmd){
		case NetworkCommand.Connect:
			return 0;
		case NetworkCommand.StartDuel:
		case NetworkCommand.FindMatch:
			return 1 ;
		case NetworkCommand.UpdatePosition:
			return 2 ;
		case NetworkCommand.Message:
			return 3 ;
		case NetworkCommand.EndDuel:
			return 4 ;
		case NetworkCommand.ReadyToPlay:
			return 5;
		case NetworkCommand.GameRules:
			return 7;
		case NetworkCommand.DuelUpdate:
			return 8;
		case NetworkCommand.PlayerDataUpdate:
			return 9;
		case NetworkCommand.AI_PlayerDataUpdate:
			return 10;
		case NetworkCommand.FacebookOnlineCheck:
			return 11 ;
		case NetworkCommand.ChallengePlayer:
		case NetworkCommand.NotOnlineChallengePlayer:
		case NetworkCommand.UccupiedChallengePlayer:
		case NetworkCommand.ConfirmChallengePlayer:
		case NetworkCommand.DeclineChallengePlayer:
			return 12 ;
		}
		return 0 ;
	}

	public static void SerializeClass(BinaryWriter bw , ISerializable obj){
		obj.Serialize(bw);
	}

	/// <summary>
	/// The ref parameter receives the instance created for dataInfo, which is then filled from the
	/// reader.
	/// </summary>
	public static void DeserializeClass(BinaryReader br , ref ISerializable obj , byte dataInfo){
		obj = GetNewInstance(dataInfo);
		obj.Deserialize(br);
	}

	/// <summary>
	/// 0xFF marks a frame with no payload; any other value means payload bytes follow.
	/// </summary>
	public static bool HasData(byte dataInfo){
		return dataInfo != 0xFF;
	}
}

/// <summary>
/// One frame: the length byte counts itself, the command byte, the dataInfo byte and the payload,
/// so a whole frame is at most 255 bytes.
/// </summary>
public class RawNetworkData{
	public byte length;
	public NetworkCommand networkCommand;
	public byte dataInfo ;
	public ISerializable data;

	public byte[] SerializeClass(){
		
		// The writer starts at offset 1 with room for 254 bytes, which leaves 252 for the payload.
		// The stream is fixed-size, so a longer payload makes the write throw.
		byte[] bytes = new byte[255];
		
		MemoryStream ms= new MemoryStream(bytes,1,bytes.Length-1);
		BinaryWriter bw = new BinaryWriter(ms);

		bw.Write((byte)networkCommand);
		bw.Write(dataInfo);

		if(SerializationUtillity.HasData(dataInfo)){
			SerializationUtillity.SerializeClass(bw, data);
		}

		// Position is counted from offset 1, so one byte is added for the length byte itself. For
		// example, EndDuel writes 2 header bytes plus 5 payload bytes, so Position is 7 and the
		// frame length is 8.
		length = (byte)(sizeof(byte) +  ms.Position);
		bytes[0] = length ;
		Array.Resize(ref bytes, length);
		
		return bytes ;
	}

	/// <summary>
	/// Reads the length byte, then exactly length - 1 more bytes; with length 8 that is 7 bytes:
	/// command, dataInfo and a 5-byte payload.
	/// </summary>
	public void DeserializeClass(NetworkStream ns){
		byte[] unitLength = ReadFromStream(ns , sizeof(byte));
		length = unitLength[0];

		byte[] bytes = ReadFromStream(ns , length - 1) ;
		MemoryStream ms = new MemoryStream(bytes,0,length-1);
		BinaryReader br = new BinaryReader(ms);

		networkCommand = (NetworkCommand)br.ReadByte();
		dataInfo = br.ReadByte();

		if(SerializationUtillity.HasData(dataInfo)){
			SerializationUtillity.DeserializeClass(br ,ref data , dataInfo);
		}
	}

	/// <summary>
	/// The waited counter is never reset when bytes arrive, so the 3 seconds is the total sleep
	/// across the whole read. The exception comes after 429 sleeps (3003 ms).
	/// </summary>
	private byte[] ReadFromStream(NetworkStream ns , int len){
		byte[] bytes = new byte[len];
		int i=0 ;
		int waited = 0 ;
		// Blocks the calling thread until exactly len bytes arrive, sleeping 7 ms between polls;
		// a peer that sends nothing more for 3 seconds mid-frame fails the read.
		while(i < len){
			if(ns.DataAvailable){
				i += ns.Read(bytes , i , len -i);
			}else if(waited > 3000){
				throw new IOException("The rest of the frame did not arrive");
			}else{
				Thread.Sleep(7);
				waited += 7;
			}
		}
		return bytes;
	}

	/// <summary>
	/// Always set the command through this method so that dataInfo matches it; SendMessage may then
	/// replace dataInfo with 0xFF.
	/// </summary>
	public void SetCommand(NetworkCommand cmd){
		networkCommand = cmd ;
		dataInfo = SerializationUtillity.CommandToDataInfo(cmd);
	}
}

/// <summary>
/// BinaryWriter writes the string with a 7-bit encoded length prefix followed by UTF-8 bytes; a
/// null message makes the write throw.
/// </summary>
public class MessageData : ISerializable{

	public String message ;

	public void Deserialize(BinaryReader br){
		message = br.ReadString();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(message);
	}
}

/// <summary>
/// The wire order (name, id, scores, rank, wins, losses, ...) differs from the field order.
/// Serialize and Deserialize must keep the same order as the server: the name string followed by 27
/// fixed bytes.
/// </summary>
public class ConnectData : ISerializable{
	public string name ;
	public UInt32 rank;
	public UInt32 wins ;
	public UInt32 losses ;
	public UInt32 scores;
	public UInt32 id ;
	public byte mapId ;
	public bool isConnected;
	public byte droneIndex;
	public byte bodyIndex;
	public byte baseIndex;
	public UInt16 version ;

	public void Deserialize(BinaryReader br){
		name = br.ReadString();
		id = br.ReadUInt32();
		scores = br.ReadUInt32();
		rank = br.ReadUInt32();
		wins = br.ReadUInt32();
		losses = br.ReadUInt32();
		mapId = br.ReadByte();
		isConnected = br.ReadBoolean();
		droneIndex = br.ReadByte();
		bodyIndex = br.ReadByte();
		baseIndex = br.ReadByte();
		version = br.ReadUInt16();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(name);
		bw.Write(id);
		bw.Write(scores);
		bw.Write(rank);
		bw.Write(wins);
		bw.Write(losses);
		bw.Write(mapId);
		bw.Write(isConnected);
		bw.Write(droneIndex);
		bw.Write(bodyIndex);
		bw.Write(baseIndex);
		bw.Write(version);
	}

}

/// <summary>
/// After the name string come 23 fixed bytes: four UInt32 values, a bool, four bytes and a closing
/// bool.
/// </summary>
public class DuelData : ISerializable{
	public UInt32 opponentId;
	public string opponentName ;
	public UInt32 opponentRank;
	public UInt32 opponentWins ;
	public UInt32 opponentLosses ;
	public	bool isAI ;
	public byte	opponentDroneIndex ;
	public byte	opponentBodyIndex ;
	public byte	opponentBaseIndex ;
	public byte mapID ;
	public bool isChallenge;

	public void Deserialize(BinaryReader br){
		opponentId = br.ReadUInt32();
		opponentName = br.ReadString();
		opponentRank = br.ReadUInt32();
		opponentWins = br.ReadUInt32();
		opponentLosses = br.ReadUInt32();
		isAI = br.ReadBoolean();
		opponentDroneIndex = br.ReadByte();
		opponentBodyIndex = br.ReadByte();
		opponentBaseIndex = br.ReadByte();
		mapID = br.ReadByte();
		isChallenge = br.ReadBoolean();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(opponentId);
		bw.Write(opponentName);
		bw.Write(opponentRank);
		bw.Write(opponentWins);
		bw.Write(opponentLosses);
		bw.Write(isAI);
		bw.Write(opponentDroneIndex);
		bw.Write(opponentBodyIndex);
		bw.Write(opponentBaseIndex);
		bw.Write(mapID);
		bw.Write(isChallenge);
	}
}

public class PositionData : ISerializable{
	public	float rotation;
	public	float position_x;
	public	float position_y;

	public void Deserialize(BinaryReader br){
		rotation = br.ReadSingle();
		position_x = br.ReadSingle();
		position_y = br.ReadSingle();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(rotation);
		bw.Write(position_x);
		bw.Write(position_y);
	}
}

/// <summary>
/// The count is a single byte, so more than 255 entries would wrap. A repeated key in incoming data
/// makes Dictionary.Add throw, which fails the frame.
/// </summary>
public class ReadyToPlayData : ISerializable{
	public Dictionary<byte,byte> myActivatedPowerUps;

	public void Deserialize(BinaryReader br){
		myActivatedPowerUps = new Dictionary<byte,byte>();
		byte count = br.ReadByte();
		for(int i=0;i<count;i++){
			byte key = br.ReadByte();
			byte val = br.ReadByte();
			myActivatedPowerUps.Add(key,val);
		}
		
	}
	
	public void Serialize(BinaryWriter bw){
		byte count = (byte)myActivatedPowerUps.Count;
		bw.Write(count);
		foreach (var item in myActivatedPowerUps) {
			bw.Write(item.Key);
			bw.Write(item.Value);
		}
	}
}

/// <summary>
/// The byte order is the drone, the leader flag, a counted list of key and value pairs, then a
/// counted list of removed power-up bytes.
/// </summary>
public class GameRules : ISerializable{
	public byte myDrone;
	public bool isLeader;
	public Dictionary<byte,byte> opponentActivatedPowerUps;
	public byte[] removedPowerUps;

	public void Deserialize(BinaryReader br){
		myDrone = br.ReadByte();
		isLeader = br.ReadBoolean();
		opponentActivatedPowerUps = new Dictionary<byte,byte>();
		byte count = br.ReadByte();
		for(int i=0;i<count;i++){
			opponentActivatedPowerUps.Add(br.ReadByte(),br.ReadByte());
		}
		byte removedCount = br.ReadByte();
		removedPowerUps = new byte[removedCount];
		for(int i=0;i<removedCount;i++){
			removedPowerUps[i] = br.ReadByte();
		}
	}
	
	public void Serialize(BinaryWriter bw){
		bw.Write(myDrone);
		bw.Write(isLeader);
		byte count = (byte)opponentActivatedPowerUps.Count;
		bw.Write(count);
		foreach(var item in opponentActivatedPowerUps){
			bw.Write(item.Key);
			bw.Write(item.Value);
		}

		byte removedCount = (byte)removedPowerUps.Length;
		bw.Write(removedCount);
		for(int i=0;i<removedCount;i++){
			bw.Write(removedPowerUps[i]);
		}
	}
}

/// <summary>
/// Implemented by every payload class; Deserialize must read exactly the bytes Serialize writes, in
/// the same order.
/// </summary>
public interface ISerializable{
	void Serialize(BinaryWriter bw);
	void Deserialize(BinaryReader br);
}

/// <summary>
/// Each value is the frame's command byte, given by its position in the list. New entries must go
/// at the end, or every later value moves and no longer matches the server.
/// </summary>
public enum NetworkCommand : byte{
	Connect, StartDuel, FindMatch, UpdatePosition, Message, EndDuel, ReadyToPlay, GameRules, DuelUpdate, PlayerDataUpdate, AI_PlayerDataUpdate, FacebookOnlineCheck, ChallengePlayer, NotOnlineChallengePlayer, UccupiedChallengePlayer, ConfirmChallengePlayer, DeclineChallengePlayer, SetLookingForOpponent, SetAvailableToChallenge
}

/// <summary>
/// Sent as the first payload byte of DuelUpdate, numbered by position in the same way as the
/// commands.
/// </summary>
public enum DuelUpdateContext : byte{
	RemainingTime, Hit, HitEachOther, CrateAttached, CrateDelivered, SpawnCrate, GoodCollected, OpponentUnreachable, ActivatePowerUp, DeactivatePowerUp, UsePowerUp, StopPowerUp, ReserveGood, ReservePowerUp, ReSpawn, PlantTNT, ExplodeTNT, MoveCrate, SpawnPowerUP, PowerUpCollected, RotatingPlatformUpdate
}

/// <summary>
/// Numbered by position; SuddenDeathWin and SuddenDeathLoose are swapped by ReceiveEndDuel.
/// </summary>
public enum EndDuelType : byte{
	TimerEnds, TimerEndsSameState, CratesEnds, CratesEndsSameState, OpponentDies, BothPlayersDies, SuddenDeathWin, SuddenDeathLoose, OpponentUnreachable, ServerLost
}

public class MovingCrateInfo{
	public byte crateId;
	public float coordinateX;
	public float coordinateY;
	public float rotation;
}

/// <summary>
/// Every field goes on the wire, whatever the context; the moving crates follow with a one-byte
/// count, 13 bytes each.
/// </summary>
public class DuelUpdate : ISerializable{
	public DuelUpdateContext context;
	public byte remainingTime, healthOpponent, healthMe, crateId, crateZoneId, deliveredCrates, sessionPoints, goodId, powerUpType, powerUpLevel, powerUpId;
	public float damageCoordinate_x, damageCoordinate_y, crateCoordinates_x, crateCoordinates_y, powerUpCoordinate_x, powerUpCoordinate_y, portalDestinationX, portalDestinationY, rotatingPlatformRotation;
	public UInt16 rocketId;
	public List<MovingCrateInfo> movingCrates;

	/// <summary>
	/// The fixed part is 51 bytes: the context, 11 bytes, 9 floats, a UInt16 and the count. After
	/// the 2-byte frame header, at most 15 moving crates fit in the 252-byte payload limit (51 + 15
	/// × 13 = 246).
	/// </summary>
	public void Deserialize(BinaryReader br){
		context = (DuelUpdateContext)br.ReadByte();
		byte[] b = br.ReadBytes(11);
		remainingTime = b[0]; healthOpponent = b[1]; healthMe = b[2]; crateId = b[3]; crateZoneId = b[4]; deliveredCrates = b[5];
		sessionPoints = b[6]; goodId = b[7]; powerUpType = b[8]; powerUpLevel = b[9]; powerUpId = b[10];
		damageCoordinate_x = br.ReadSingle(); damageCoordinate_y = br.ReadSingle();
		crateCoordinates_x = br.ReadSingle(); crateCoordinates_y = br.ReadSingle();
		powerUpCoordinate_x = br.ReadSingle(); powerUpCoordinate_y = br.ReadSingle();
		portalDestinationX = br.ReadSingle(); portalDestinationY = br.ReadSingle();
		rotatingPlatformRotation = br.ReadSingle();
		rocketId = br.ReadUInt16();
		byte count = br.ReadByte();
		movingCrates = new List<MovingCrateInfo>();
		for(int i=0;i<count;i++){
			movingCrates.Add(new MovingCrateInfo(){ crateId = br.ReadByte(), coordinateX = br.ReadSingle(), coordinateY = br.ReadSingle(), rotation = br.ReadSingle() });
		}
	}

	public void Serialize(BinaryWriter bw){
		bw.Write((byte)context);
		// Writing a byte array puts the raw bytes on the wire with no length prefix, which matches
		// the fixed ReadBytes(11) on the reading side.
		bw.Write(new byte[]{ remainingTime, healthOpponent, healthMe, crateId, crateZoneId, deliveredCrates, sessionPoints, goodId, powerUpType, powerUpLevel, powerUpId });
		bw.Write(damageCoordinate_x); bw.Write(damageCoordinate_y);
		bw.Write(crateCoordinates_x); bw.Write(crateCoordinates_y);
		bw.Write(powerUpCoordinate_x); bw.Write(powerUpCoordinate_y);
		bw.Write(portalDestinationX); bw.Write(portalDestinationY);
		bw.Write(rotatingPlatformRotation);
		bw.Write(rocketId);
		// A null list is sent as a count of 0, and the reader always builds an empty list, so
		// receivers never see null.
		byte count = (byte)(movingCrates == null ? 0 : movingCrates.Count);
		bw.Write(count);
		for(int i=0;i<count;i++){
			bw.Write(movingCrates[i].crateId);
			bw.Write(movingCrates[i].coordinateX);
			bw.Write(movingCrates[i].coordinateY);
			bw.Write(movingCrates[i].rotation);
		}
	}
}

/// <summary>
/// Five bytes on the wire; ReceiveEndDuel reads the fields as the sender filled them in
/// SendEndDuel.
/// </summary>
public class EndDuelData : ISerializable{
	public EndDuelType type;
	public byte myDeliveredCrates;
	public byte opponentDeliveredCrates;
	public byte myHealth;
	public byte opponentHealth;

	public void Deserialize(BinaryReader br){
		type = (EndDuelType)br.ReadByte();
		myDeliveredCrates = br.ReadByte();
		opponentDeliveredCrates = br.ReadByte();
		myHealth = br.ReadByte();
		opponentHealth = br.ReadByte();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write((byte)type);
		bw.Write(myDeliveredCrates);
		bw.Write(opponentDeliveredCrates);
		bw.Write(myHealth);
		bw.Write(opponentHealth);
	}
}

/// <summary>
/// Twenty bytes: four UInt32 values followed by four single-byte indexes.
/// </summary>
public class PlayerDataUpdate : ISerializable{
	public UInt32 rank;
	public UInt32 points;
	public UInt32 wins;
	public UInt32 losses;
	public byte mapId;
	public byte droneIndex;
	public byte bodyIndex;
	public byte baseIndex;

	public void Deserialize(BinaryReader br){
		rank = br.ReadUInt32();
		points = br.ReadUInt32();
		wins = br.ReadUInt32();
		losses = br.ReadUInt32();
		mapId = br.ReadByte();
		droneIndex = br.ReadByte();
		bodyIndex = br.ReadByte();
		baseIndex = br.ReadByte();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(rank);
		bw.Write(points);
		bw.Write(wins);
		bw.Write(losses);
		bw.Write(mapId);
		bw.Write(droneIndex);
		bw.Write(bodyIndex);
		bw.Write(baseIndex);
	}
}

/// <summary>
/// The order is id, points, rank, losses, wins, with losses before wins, unlike PlayerDataUpdate.
/// </summary>
public class AI_PlayerDataUpdate : ISerializable{
	public UInt32 id;
	public UInt32 points;
	public UInt32 rank;
	public UInt32 losses;
	public UInt32 wins;

	public void Deserialize(BinaryReader br){
		id = br.ReadUInt32();
		points = br.ReadUInt32();
		rank = br.ReadUInt32();
		losses = br.ReadUInt32();
		wins = br.ReadUInt32();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(id);
		bw.Write(points);
		bw.Write(rank);
		bw.Write(losses);
		bw.Write(wins);
	}
}

/// <summary>
/// The client sends gameIds and the server answers results, one per id; each array goes with a
/// one-byte count (none when null).
/// </summary>
public class FacebookIdsInfo : ISerializable{
	public UInt32[] gameIds;
	public bool[] results;

	/// <summary>
	/// Each array is rebuilt to the length given by its count byte, so a missing array arrives as
	/// an empty one.
	/// </summary>
	public void Deserialize(BinaryReader br){
		gameIds = new UInt32[br.ReadByte()];
		for(int i=0;i<gameIds.Length;i++){
			gameIds[i] = br.ReadUInt32();
		}
		results = new bool[br.ReadByte()];
		for(int i=0;i<results.Length;i++){
			results[i] = br.ReadBoolean();
		}
	}

	public void Serialize(BinaryWriter bw){
		byte count = (byte)(gameIds == null ? 0 : gameIds.Length);
		bw.Write(count);
		for(int i=0;i<count;i++){
			bw.Write(gameIds[i]);
		}
		byte resultsCount = (byte)(results == null ? 0 : results.Length);
		bw.Write(resultsCount);
		for(int i=0;i<resultsCount;i++){
			bw.Write(results[i]);
		}
	}
}

/// <summary>
/// The same class carries every challenge command, and the handlers use only playerId for the
/// not-online and occupied replies.
/// </summary>
public class ChallengeInfo : ISerializable{
	public UInt32 playerId;
	public string playerName;

	public void Deserialize(BinaryReader br){
		playerId = br.ReadUInt32();
		playerName = br.ReadString();
	}

	public void Serialize(BinaryWriter bw){
		bw.Write(playerId);
		// A null name is sent as an empty string, because writing a null string would throw.
		bw.Write(playerName ?? string.Empty);
	}
}
