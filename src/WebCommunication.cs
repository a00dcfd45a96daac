/*
 * Keeps a single persistent instance that posts forms to the game server and hands each reply to a
 * callback. Awake destroys any second copy, survives scene loads, and builds every endpoint from
 * serverURL once, so a later change to serverURL doesn't reach the endpoints. Call starts a Post
 * coroutine, which fills a WWWForm, waits for the request, and passes the trimmed text to the
 * callback, or empty text on error. The feature methods add the player's name and password through
 * Credentials, then store the replies in ServerHost or DroneData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The game's web client: a persistent singleton that posts forms to the game's web server and
/// hands each reply to its caller. Every address is built from serverURL, the one setting that
/// points the game at its server.
/// </summary>
public class WebCommunication : MonoBehaviour {

	public static WebCommunication instance;
	public static string secretKey = string.Empty;

	public string serverURL = "http://127.0.0.1:8080/";

	/// <summary>
	/// NonSerialized keeps these out of saved component data, so BuildURLs is their only source.
	/// </summary>
	[NonSerialized] public string versionURL, registerURL, loginURL, checkDailyRankReward, newHighScore, getDailyRanklist,
		getDailyRanklistPrizes, checkChestRewardRemainingTIme, updateFreeChestRemainingTime, getPlayerProfile;
	[NonSerialized] string sendStatsURL, sendAIStatsURL, saveDroneProgressURL, getDroneProgressURL, getServerHostsURL,
		getCountryURL, registerFacebookIdURL, facebookCrosscheckURL;

	public string ServerHost;

	void Awake(){
		// A second copy destroys itself before touching instance, so the first copy keeps serving
		// calls.
		if(instance != null && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		BuildURLs();
	}

	void BuildURLs(){
		// Adds a missing trailing slash, so "host/api" and "host/api/" both give
		// "host/api/version.php".
		string root = serverURL.EndsWith("/") ? serverURL : serverURL + "/";
		versionURL = root + "version.php";
		registerURL = root + "register.php";
		loginURL = root + "login.php";
		checkDailyRankReward = root + "check_daily_rank_reward.php";
		newHighScore = root + "highscore.php";
		getDailyRanklist = root + "daily_ranklist.php";
		getDailyRanklistPrizes = root + "daily_ranklist_prizes.php";
		checkChestRewardRemainingTIme = root + "chest_remaining_time.php";
		updateFreeChestRemainingTime = root + "update_chest_time.php";
		getPlayerProfile = root + "player_profile.php";
		sendStatsURL = root + "stats.php";
		sendAIStatsURL = root + "ai_stats.php";
		saveDroneProgressURL = root + "save_drone_progress.php";
		getDroneProgressURL = root + "drone_progress.php";
		getServerHostsURL = root + "server_hosts.php";
		getCountryURL = root + "country.php";
		registerFacebookIdURL = root + "register_facebook_id.php";
		facebookCrosscheckURL = root + "facebook_crosscheck.php";
	}

	/// <summary>
	/// Hex-encodes the MD5 hash of the UTF-8 bytes; "x2" writes each of the 16 bytes as two
	/// lowercase digits, giving 32 characters.
	/// </summary>
	public static string Md5Sum(string strToEncrypt){
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder hex = new StringBuilder();
		for(int i = 0; i < hash.Length; i++){
			hex.Append(hash[i].ToString("x2"));
		}
		return hex.ToString();
	}

	/// <summary>
	/// Posts data (none when null) to url and hands the reply to callback. A failed request hands
	/// it an empty reply, which its caller reads as the server's absence, unless callbackOnError is
	/// false (callers that can only parse a real reply).
	/// </summary>
	public void Call(string url, Dictionary<string, string> data, Action<string> callback = null, bool callbackOnError = true){
		StartCoroutine(Post(url, data, callback, callbackOnError));
	}

	IEnumerator Post(string url, Dictionary<string, string> data, Action<string> callback, bool callbackOnError){
		WWWForm form = new WWWForm();
		if(data != null){
			foreach(var pair in data){
				form.AddField(pair.Key, pair.Value);
			}
		}
		WWW www = new WWW(url, form);
		yield return www;
		// Only a non-empty error counts as a failure; a successful but empty reply also reaches
		// callback as empty text.
		if(!string.IsNullOrEmpty(www.error)){
			Debug.Log("WebCommunication " + url + " failed : " + www.error);
			if(callback != null && callbackOnError){
				callback(string.Empty);
			}
		}else if(callback != null){
			// Trim removes leading and trailing whitespace, so a reply of "ok\n" arrives as "ok".
			callback(www.text.Trim());
		}
	}

	/// <summary>
	/// Returns a new dictionary on every call, so callers can Add fields without touching another
	/// request's data.
	/// </summary>
	Dictionary<string, string> Credentials(){
		return new Dictionary<string, string>{
			{"name", PlayerData.MyName},
			{"password", PlayerData.Password}
		};
	}

	public void GetServerHosts(Action onDone){
		Call(getServerHostsURL, null, text => {
			// An empty reply, including a failed request, keeps the previous ServerHost; onDone
			// runs either way.
			if(!string.IsNullOrEmpty(text)){
				ServerHost = text;
			}
			if(onDone != null){
				onDone();
			}
		});
	}

	public void GetCountry(){
		Call(getCountryURL, null, text => {
			if(!string.IsNullOrEmpty(text)){
				Mixpanel.SetProfileCustomParam("Country", text);
			}
		}, false);
	}

	public void SendStats(){
		// Unregistered players send nothing; no callback is passed, so the reply is ignored.
		if(!PlayerData.IsRegistered){
			return;
		}
		Dictionary<string, string> data = Credentials();
		data.Add("rank", PlayerData.Rank.ToString());
		data.Add("points", PlayerData.Points.ToString());
		data.Add("bolts", PlayerData.Bolts.ToString());
		data.Add("nuts", PlayerData.Nuts.ToString());
		data.Add("propellers", PlayerData.Propellers.ToString());
		data.Add("wins", PlayerData.Wins.ToString());
		data.Add("losses", PlayerData.Losses.ToString());
		data.Add("powerups", PlayerData.PowerUpsString);
		data.Add("dailyrank", PlayerData.DailyRank.ToString());
		data.Add("map_id", PlayerData.UnlockedMapId.ToString());
		data.Add("sudden_wins", PlayerData.SuddenWins.ToString());
		data.Add("sudden_losses", PlayerData.SuddenLosses.ToString());
		data.Add("highest_rank", PlayerData.HighestRank.ToString());
		Call(sendStatsURL, data);
	}

	public void SendAIStats(){
		Call(sendAIStatsURL, new Dictionary<string, string>{
			{"id", PlayerData.OpponentId.ToString()},
			{"rank", PlayerData.OpponentRank.ToString()},
			{"wins", PlayerData.OpponentWins.ToString()},
			{"losses", PlayerData.OpponentLosses.ToString()}
		});
	}

	/// <summary>
	/// Saves each drone's SaveString (joined by ',') and the bought bodies and bases strings.
	/// </summary>
	public void CallSaveDroneProgress(){
		if(!PlayerData.IsRegistered){
			return;
		}
		// One SaveString per drone, in allDrones order, so RequestDroneProgressInfo can match them
		// back by index.
		string[] drones = new string[DroneData.allDrones.Length];
		for(int i = 0; i < drones.Length; i++){
			drones[i] = DroneData.allDrones[i].SaveString;
		}
		Dictionary<string, string> data = Credentials();
		data.Add("drones", string.Join(",", drones));
		data.Add("bodies", DroneData.GetBoughtDronesPartsString(DroneData.allDroneBodies));
		data.Add("bases", DroneData.GetBoughtDronesPartsString(DroneData.allDroneBases));
		Call(saveDroneProgressURL, data);
	}

	/// <summary>
	/// Reads back what CallSaveDroneProgress saved, "drones|bodies|bases", and keeps it locally;
	/// an empty reply (nothing saved yet) leaves the local progress as it is.
	/// </summary>
	public void RequestDroneProgressInfo(Action onDone){
		Call(getDroneProgressURL, Credentials(), text => {
			// An empty reply splits into a single part and fails the three-part check; the saved
			// strings must contain no '|', and drone strings no ',', or the split shifts.
			string[] parts = text.Split('|');
			if(parts.Length == 3){
				string[] drones = parts[0].Split(',');
				// Stops at the shorter of the two lists; for example, 5 saved drones and 4 local
				// ones update only the first 4.
				for(int i = 0; i < drones.Length && i < DroneData.allDrones.Length; i++){
					DroneData.allDrones[i].ReadDroneDataFromString(drones[i]);
					DroneData.allDrones[i].SaveToPlayerPrefsDroneData();
				}
				// Each part is read into its list and then saved locally, bodies first and then
				// bases.
				DroneData.ReadBoughtDroneBody(parts[1], ref DroneData.allDroneBodies);
				DroneData.ReadBoughtDroneParts(parts[2], ref DroneData.allDroneBases);
				DroneData.SaveToPlayerPrefsBoughtDroneBodies();
				DroneData.SaveToPlayerPrefsBoughtDroneBases();
			}
			// Runs whether or not progress was read, so the caller always continues.
			if(onDone != null){
				onDone();
			}
		});
	}

	public void RegistrateFacebookID(){
		Dictionary<string, string> data = Credentials();
		data.Add("fb_id", PlayerData.FacebookID);
		Call(registerFacebookIdURL, data);
	}

	public void CallFBCrosscheck(string ids, Action<string> callback){
		// The ids go out unchanged, and the raw reply goes straight to callback, empty on failure.
		Call(facebookCrosscheckURL, new Dictionary<string, string>{ {"fb_ids", ids} }, callback);
	}
}
