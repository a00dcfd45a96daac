/*
 * Tracks the garage side of the drone data: which drones, bodies and bases the player owns, what
 * each drone has fitted, and how a drone is built in the scene. Body and base ownership lives in
 * PlayerPrefs as a string of two-digit indices. GetBoughtDronesPartsString writes that string, and
 * the readers decode it into the shared allDroneBodies and allDroneBases arrays. Buy, sell, fit
 * and upgrade calls check an index, check and take the price through PlayerData, change the shared
 * Drone entry, save it, then push progress and stats through WebCommunication.
 * AssembleANDSetDroneInGame turns a Drone profile into sprites, colliders and engine effects, and
 * GetAIDroneProfile builds a random opponent.
 */
using UnityEngine;
using System;

public static partial class DroneData {

	/// <summary>
	/// Decodes two-digit decimal indices, so "000307" marks entries 0, 3 and 7 as bought. An empty
	/// string leaves the array untouched, and an odd length rejects the whole string. A pair
	/// outside the array is logged and skipped, and a repeated pair sets the same flag again.
	/// </summary>
	public static void ReadBoughtDroneParts(string data, ref DronePart[] partsArray){ 
		
		if (data == string.Empty)
			return;
		
		if (data.Length % 2 != 0){
			Debug.Log("BoughtDroneBodies data lenght is odd!");
			return;
		}
		
		int dataLength = data.Length;
		for (int i = 0; i < dataLength; i+=2){
			
			string numberToParse = data.Substring(i, 2);
			// A pair that is not a number makes int.Parse throw a FormatException, so the pairs
			// after it are not read.
			int partIndex = int.Parse(numberToParse);
			
			
			if (partIndex < 0 || partIndex >= partsArray.Length){
				Debug.Log("partIndex < 0 || partIndex >= partsArray.Length : " + partIndex);
				continue;
			}
			partsArray[partIndex].isBought = true;
			
		}
		
	}
	
	
	/// <summary>
	/// Same two-digit decoding as ReadBoughtDroneParts, applied to the body array that
	/// LoadFromPlayerPrefsBoughtDroneBodies passes in.
	/// </summary>
	public static void ReadBoughtDroneBody(string data, ref DronePartBody[] partsArray){ 
		
		if (data == string.Empty)
			return;
		
		if (data.Length % 2 != 0){
			Debug.Log("BoughtDroneBodies data lenght is odd!");
			return;
		}
		
		int dataLength = data.Length;
		for (int i = 0; i < dataLength; i+=2){
			
			string numberToParse = data.Substring(i, 2);
			int droneBodieIndex = int.Parse(numberToParse);
			
			if (droneBodieIndex < 0 || droneBodieIndex >= partsArray.Length){
				Debug.Log("droneBodieIndex < 0 || droneBodieIndex >= allDroneBodies.Length : " + droneBodieIndex);
				continue;
			}
			partsArray[droneBodieIndex].isBought = true;
		}
		
	}

	/// <summary>
	/// Builds the string the readers decode: each bought entry adds its array position as two
	/// digits, so bought entries 1 and 12 give "0112". Null entries are skipped without shifting
	/// later positions, and no bought entries give an empty string.
	/// </summary>
	public static string GetBoughtDronesPartsString(DronePart[] parts){

		System.Text.StringBuilder data = new System.Text.StringBuilder ();

		int partsAmount = parts.Length;
		for (int i = 0; i < partsAmount ; i++) {

			DronePart part = parts[i];
			if(part == null)
				continue;

			if(part.isBought){
				data.AppendFormat("{0:00}", i);
			}
		}

		return data.ToString ();

	}
	
	public static void SaveToPlayerPrefsBoughtDroneBodies(){
		
		PlayerPrefs.SetString("BoughtDroneBodies", GetBoughtDronesPartsString(allDroneBodies));

	}
	
	public static void LoadFromPlayerPrefsBoughtDroneBodies(){
		
		// A missing key yields the empty string, which the reader treats as nothing bought, so the
		// array keeps its own flags.
		ReadBoughtDroneBody(PlayerPrefs.GetString("BoughtDroneBodies", string.Empty), ref allDroneBodies);
		
	}


	public static  void SaveToPlayerPrefsBoughtDroneBases(){
		
		PlayerPrefs.SetString("BoughtDroneBases", GetBoughtDronesPartsString(allDroneBases));
		
	}
	
	public static void LoadFromPlayerPrefsBoughtDroneBases(){
		
		ReadBoughtDroneParts(PlayerPrefs.GetString("BoughtDroneBases", string.Empty), ref allDroneBases);
		
	}
	

	/// <summary>
	/// The price is checked and taken, the drone is marked bought and saved locally, and only then
	/// is progress sent. An unaffordable drone changes nothing.
	/// </summary>
	public static void BuyDrone(int droneIndex){

		if (droneIndex < 0 || droneIndex >= allDrones.Length) {
			Debug.Log("BuyDrone drone index is wrong : " + droneIndex);
			return;
		}
		
		Drone drone = allDrones[droneIndex];
		
		if (!PlayerData.CanBuyItemWithPrice(drone.price))
			return;
		
		
		PlayerData.SubstractPriceFromPlayer(drone.price);
		drone.isBought = true;
		drone.SaveToPlayerPrefsDroneData();

		WebCommunication.instance.CallSaveDroneProgress();
		WebCommunication.instance.SendStats();
		CommunicationScript.UpdatePlayerStats();

		PlayerData.IncrementAchievement(2, 1); //Buy drone achievement

	}

	/// <summary>
	/// Selling is refused while one drone or fewer is owned. The refund is half the bolts, nuts and
	/// propellers, rounded down (25 bolts give 12); batteries are not refunded.
	/// </summary>
	public static void SellDrone(int droneIndex){
		
		if (droneIndex < 0 || droneIndex >= allDrones.Length) {
			Debug.Log("BuyDrone drone index is wrong : " + droneIndex);
			return;
		}

		if(BoughtDrones <= 1){
			Debug.Log("BoughtDrones <= 1");
			return;
		}

		Drone drone = allDrones[droneIndex];

		PlayerData.IncrementBolts ((int)(drone.price.bolts / 2));
		PlayerData.IncrementNuts ((int)(drone.price.nuts / 2));
		PlayerData.IncrementPropellers ((int)(drone.price.propellers / 2));
			
		drone.currentBodyIndex = drone.defaultBodyIndex;
		drone.currentBaseIndex = drone.defaultBaseIndex;
		drone.isBought = false;
		drone.SaveToPlayerPrefsDroneData();

		// The search runs from the highest index down and selects the first drone still bought.
		// The sold drone was already marked unbought, so it cannot be picked.
		if(PlayerData.SelectedDroneIndex == droneIndex){
			int length = allDrones.Length;
			for(int i = length-1; i >= 0; i--){
				if(allDrones[i].isBought){
					PlayerData.SelectedDroneIndex = allDrones[i].droneIndex;
					break;
				}
			}
		}

		WebCommunication.instance.CallSaveDroneProgress();
		WebCommunication.instance.SendStats();
		CommunicationScript.UpdatePlayerStats();

	}
	
	/// <summary>
	/// Any part type other than Body is looked up in allDroneBases. After payment the part is
	/// marked bought and its list saved. AssignPartToDrone then fits it and saves the drone's
	/// progress, so only stats are sent here.
	/// </summary>
	public static void BuyPart(DronePartType partType, int partIndex, int droneIndex){

		DronePart part = null;
		if(partType == DronePartType.Body){

			if (partIndex < 0 || partIndex >= allDroneBodies.Length){
				Debug.Log("Wrong part index : " + partIndex);
				return;
			}

			part = allDroneBodies[partIndex];

		}else{
			
			if (partIndex < 0 || partIndex >= allDroneBases.Length){
				Debug.Log("Wrong part index : " + partIndex);
				return;
			}

			part = allDroneBases[partIndex];
		}
		
		
		if (!PlayerData.CanBuyItemWithPrice(part.price))
			return;
		
		
		PlayerData.SubstractPriceFromPlayer(part.price);
		part.isBought = true;

		if(partType == DronePartType.Base){
			SaveToPlayerPrefsBoughtDroneBases();
		}else if(partType == DronePartType.Body){
			SaveToPlayerPrefsBoughtDroneBodies();
		}

		//Save part to drone!
		AssignPartToDrone(partType, partIndex, droneIndex);

		WebCommunication.instance.SendStats();

	}
	
	
	/// <summary>
	/// Stores partIndex as given, with no range or ownership check, so callers must pass an index
	/// valid for that part type's array.
	/// </summary>
	public static void AssignPartToDrone(DronePartType partType, int partIndex, int droneIndex){
		
		if (partType == DronePartType.None) {
			Debug.Log("Wrong part type : " + partType);
			return;
		}
		
		if (droneIndex < 0 || droneIndex >= allDrones.Length) {
			Debug.Log("Wrong drone index : " + droneIndex);
			return;
		}
		
		Drone sDrone = allDrones [droneIndex];
		
		switch (partType) {
			
		case DronePartType.Body:
			sDrone.currentBodyIndex = partIndex;
			break;
		case DronePartType.Base:
			sDrone.currentBaseIndex = partIndex;
			break;
			
		default:
			break;
		}
		
		sDrone.SaveToPlayerPrefsDroneData ();

		WebCommunication.instance.CallSaveDroneProgress();
		CommunicationScript.UpdatePlayerStats();

	}

	/// <summary>
	/// Expects droneSpritesParent to have exactly four children, in the order core, body, base,
	/// footboard. Each of the first three gets a sprite from Resources, a local position and one
	/// collider path per entry in colliderPoints.
	/// </summary>
	public static void AssembleANDSetDroneInGame(Drone droneProfile, ControlScript controlScript){
		
		if (controlScript.droneSpritesParent.childCount != 4) {
			Debug.Log("Drone has wrong number children : " + controlScript.droneSpritesParent.name);
			return;
		}
		
		controlScript.droneColliders = controlScript.droneSpritesParent.GetComponentsInChildren<Collider2D> (true);
		controlScript.droneSprites = controlScript.droneSpritesParent.GetComponentsInChildren<SpriteRenderer> (true);
		
		#region Core and helicopter collider
		
		Transform core = controlScript.droneSpritesParent.GetChild (0);
		
		SpriteRenderer coreSprite = core.GetComponent<SpriteRenderer> ();
		coreSprite.sprite = Resources.Load<Sprite> (droneProfile.Core.imagePath);
		// Sorting orders 5, 4 and 3 draw the core over the body and the body over the base.
		coreSprite.sortingOrder = 5;
		
		core.localPosition = droneProfile.Core.InGameLocalCoordinates;
		
		PolygonCollider2D polyCollCore = core.GetComponent<PolygonCollider2D> ();
		
		int coreColliderPointsLength = droneProfile.Core.colliderPoints.Length;
		// pathCount must be set before SetPath so that every index in the loop exists on the
		// collider.
		polyCollCore.pathCount = coreColliderPointsLength;
		
		for (int i = 0; i < coreColliderPointsLength; i++) {
			polyCollCore.SetPath(i, droneProfile.Core.colliderPoints[i]);
		}
		
		#endregion
		
		#region Body and helicopter collider
		
		Transform body = controlScript.droneSpritesParent.GetChild (1);
		
		SpriteRenderer bodySprite = body.GetComponent<SpriteRenderer> ();
		bodySprite.sprite = Resources.Load<Sprite> (droneProfile.Body.imagePath);
		bodySprite.sortingOrder = 4;
		
		body.localPosition = droneProfile.Body.InGameLocalCoordinates;
		
		PolygonCollider2D polyCollBody = body.GetComponent<PolygonCollider2D> ();
		int coreBodyPointsLength = droneProfile.Body.colliderPoints.Length;
		polyCollBody.pathCount = coreBodyPointsLength;
		
		for (int i = 0; i < coreBodyPointsLength; i++) {
			polyCollBody.SetPath(i, droneProfile.Body.colliderPoints[i]);
		}
		
		#endregion
		
		#region Base and helicopter collider
		
		Transform bas = controlScript.droneSpritesParent.GetChild (2);
		
		SpriteRenderer baseSprite = bas.GetComponent<SpriteRenderer> ();
		baseSprite.sprite = Resources.Load<Sprite> (droneProfile.Base.imagePath);
		baseSprite.sortingOrder = 3;
		
		bas.localPosition = droneProfile.Base.InGameLocalCoordinates;
		
		PolygonCollider2D polyCollBase = bas.GetComponent<PolygonCollider2D> ();
		int coreBasePointsLength = droneProfile.Base.colliderPoints.Length;
		polyCollBase.pathCount = coreBasePointsLength;
		
		for (int i = 0; i < coreBasePointsLength; i++) {
			polyCollBase.SetPath(i, droneProfile.Base.colliderPoints[i]);
		}
		
		#endregion
		
		#region Footboard
		
		BoxCollider2D footboardCollider = controlScript.droneSpritesParent.GetChild (3).GetComponent<BoxCollider2D> ();
		footboardCollider.offset = droneProfile.Base.footboardColliderOffset;
		footboardCollider.size = droneProfile.Base.footboardColliderSize;
		
		#endregion
		
		#region Propeller Body Animators
		
		// A body uses either propellers or jet engines. The branch that runs fills its own array
		// on controlScript and nulls the other, which shows the engine kind.
		if (droneProfile.Body.isUsingPropellers) {
			
			int propCount = droneProfile.Body.propellerCoordinatesInGame.Length;
			
			controlScript.rotorAnimators = new Animator[propCount];
			controlScript.jetParticles = null;
			
			for(int i=0; i < propCount; i++){
				
				GameObject newPropeller = GameObject.Instantiate(controlScript.propellerPrefab);
				newPropeller.transform.SetParent (controlScript.transform.FindChild ("helicopter/Body"));
				newPropeller.name = "propeller";
				
				newPropeller.transform.localScale = droneProfile.Body.propellerLocaScaleInGame;
				newPropeller.transform.localPosition = droneProfile.Body.propellerCoordinatesInGame[i];
				
				SpriteRenderer[] sprites = newPropeller.GetComponentsInChildren<SpriteRenderer>();
				
				Color darkBlueColor = droneProfile.Body.propellersColor;
				// The prefab needs at least two SpriteRenderers: the first gets the propeller
				// colour at alpha 0.79 and the second the colour unchanged.
				darkBlueColor.a = 0.79f;
				sprites[0].color = darkBlueColor;
				
				sprites[1].color = droneProfile.Body.propellersColor;
				
				controlScript.rotorAnimators[i] = newPropeller.GetComponent<Animator>();
				
				controlScript.attachedAudioSource.clip = Resources.Load<AudioClip>("Sounds/fin_sound");
				
			}
			
			
		} 
		#endregion
		else {
			
			
			#region Jet engines
			
			// Jet bodies share one collider object, whose PolygonCollider2D children take one
			// engine's points each. The prefab therefore needs at least as many of them as
			// engines, and the rotation and coordinate arrays must be as long as
			// jetEnginesColliderPoints.
			Transform bodyHelicopter = controlScript.transform.FindChild("helicopter/Body");

			Vector2[][] jetEngineColliders = droneProfile.Body.jetEnginesColliderPoints;
			var jetEnginesAmount = jetEngineColliders.Length;

			controlScript.jetParticles = new ParticleSystem[jetEnginesAmount];
			controlScript.rotorAnimators = null;
			
			GameObject newBodyCollider = GameObject.Instantiate(controlScript.jetEngineCollPrefab);
			newBodyCollider.transform.SetParent(bodyHelicopter);
			newBodyCollider.transform.localScale = Vector3.one;
			newBodyCollider.transform.localPosition = Vector3.zero;
			newBodyCollider.name = "propeller";

			var jetColliders = newBodyCollider.GetComponentsInChildren<PolygonCollider2D>();

			for (int i = 0; i < jetEnginesAmount; i++){
				
				GameObject newJetEngine = GameObject.Instantiate(controlScript.jetEnginePrefab);
				newJetEngine.transform.SetParent (bodyHelicopter);
				newJetEngine.name = "jetEngineParticle";

				newJetEngine.transform.localEulerAngles = droneProfile.Body.jetEngineRotationInGame[i];
				newJetEngine.transform.localPosition = droneProfile.Body.jetEgnineCoordinatesInGame[i];
				
				controlScript.jetParticles[i] = newJetEngine.GetComponent<ParticleSystem>();	
				
				controlScript.attachedAudioSource.clip = Resources.Load<AudioClip>("Sounds/jetEngineSound");

				controlScript.jetParticles[i].startSize = droneProfile.Body.jetFlameSize;

				jetColliders[i].points = jetEngineColliders[i];
			}
			
			#endregion
			
		}

		
		controlScript.SetDroneProfile(droneProfile);
		
	}


	/// <summary>
	/// Drones are grouped four per map. A 0–99 roll above NextMapAIDroneMatchChance takes the next
	/// map instead: with a chance of 70, rolls 71–99 do that. For map 2 the drone is drawn from 8
	/// to 11.
	/// </summary>
	public static Drone GetAIDroneProfile(){

		int mapDronesIndex = ( UnityEngine.Random.Range (0, 100) > PlayerData.NextMapAIDroneMatchChance)? PlayerData.UnlockedMapId + 1 : PlayerData.UnlockedMapId;

		int droneMapIndex = UnityEngine.Random.Range (mapDronesIndex * 4, ( mapDronesIndex + 1) * 4);
		
		// Rolls above 45 (54 of 100) keep the default part. Other rolls draw from five parts per
		// unlocked map, so UnlockedMapId 1 gives 0 to 9.
		int bodyIndex = (UnityEngine.Random.Range (0, 100) > 45)? allDrones[droneMapIndex].defaultBodyIndex : UnityEngine.Random.Range (0, (PlayerData.UnlockedMapId + 1) * 5);
		int baseIndex = (UnityEngine.Random.Range (0, 100) > 45)? allDrones[droneMapIndex].defaultBaseIndex : UnityEngine.Random.Range (0, (PlayerData.UnlockedMapId + 1) * 5);
		
		Drone drone = GetNewDroneProfile((byte)droneMapIndex, (byte)bodyIndex, (byte)baseIndex);

		return drone;
	}


	/// <summary>
	/// Copies the catalogue entry's core and stat values and fits the given body and base. Fields
	/// not set here, such as isBought and the upgrade levels, keep their Drone defaults.
	/// </summary>
	public static Drone GetNewDroneProfile(byte droneIndex, byte bodyIndex, byte baseIndex){

		if (droneIndex < 0 || droneIndex >= allDrones.Length) {
			Debug.Log("GetNewDroneProfile Wrong drone index : " + droneIndex);
			return null;
		}

		Drone currentDrone = allDrones [droneIndex];
		
		Drone myDrone = new Drone () {
			
			//Stats
			droneIndex = droneIndex,
			
			//Core info
			coreIndex = currentDrone.coreIndex,
			
			currentBodyIndex = bodyIndex,
			currentBaseIndex = baseIndex,
			
			healthBarValue = currentDrone.healthBarValue,
			
			defaultPowerBarValue = currentDrone.defaultPowerBarValue, 
			
			defaultSpeedBarValue = currentDrone.defaultSpeedBarValue,
			
			massBarValue = currentDrone.massBarValue, 
			
			supportedSkills = currentDrone.supportedSkills
			
		};

		return myDrone;
		
	}

	/// <summary>
	/// Flags the four drones of a map as newly unlocked, so map 1 covers indices 4 to 7; indices
	/// outside allDrones are skipped.
	/// </summary>
	public static void SetNewDronesNotification(int map_id){

		int start_index = map_id * 4;
		int end_index = (map_id + 1) * 4;
		
		for(int i = start_index; i < end_index; i++){

			if (i < 0 || i >= allDrones.Length) {
				continue;
			}

			allDrones[i].IsNewlyUnlocked = true;
		}

	}




	/// <summary>
	/// The level stops at the length of droneUpgradesValues. The price is read before powerLevel
	/// rises, so the check and the charge use the same level.
	/// </summary>
	public static void UpgradeDronePower(int droneIndex){

		Debug.Log ("UpgradeDronePower");

		if (droneIndex < 0 || droneIndex >= allDrones.Length)
			return;

		Drone drone = allDrones [droneIndex];


		if (drone.powerLevel >= droneUpgradesValues.Length)
			return;

		if (!PlayerData.CanBuyItemWithPrice(drone.NextPowerUpgradePrice))
			return;

		PlayerData.SubstractPriceFromPlayer(drone.NextPowerUpgradePrice);
		drone.powerLevel++;
		drone.SaveToPlayerPrefsDroneData();
		WebCommunication.instance.SendStats ();
		WebCommunication.instance.CallSaveDroneProgress ();
			

	}

	/// <summary>
	/// Same steps as UpgradeDronePower, applied to speedLevel and NextSpeedUpgradePrice.
	/// </summary>
	public static void UpgradeDroneSpeed(int droneIndex){

		if (droneIndex < 0 || droneIndex >= allDrones.Length)
			return;

		Drone drone = allDrones [droneIndex];

		if (drone.speedLevel >= droneUpgradesValues.Length)
			return;

		if (!PlayerData.CanBuyItemWithPrice(drone.NextSpeedUpgradePrice))
			return;

		PlayerData.SubstractPriceFromPlayer(drone.NextSpeedUpgradePrice);
		drone.speedLevel++;
		drone.SaveToPlayerPrefsDroneData();
		WebCommunication.instance.SendStats ();
		WebCommunication.instance.CallSaveDroneProgress ();

	}




}
