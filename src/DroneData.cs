/*
 * Builds the game's static drone catalog and the tuning ranges that turn bar values into physical
 * stats. InitDroneData fills a three-level upgrade value and price table, creates the sixteen
 * drones and then the core, body and base part arrays, and finally runs the loaders for bought
 * bodies and bases. Each drone, once the whole array is filled, loads its supported power-ups and
 * its saved data. The Get...Value helpers map a factor linearly between a Min and a Max constant,
 * and BoughtDrones counts drones flagged as bought.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static partial class DroneData {

	/// <summary>
	/// Filled by InitDrones; in the shown data each drone's droneIndex, coreIndex and default and
	/// current body and base indices all equal its array position.
	/// </summary>
	public static Drone[] allDrones;
	public static DronePart[] allDroneCores;
	public static DronePartBody[] allDroneBodies;
	public static DronePart[] allDroneBases;

	/// <summary>
	/// Parallel to droneUpgradesPrices: index i pairs an upgrade value with its price, so both
	/// arrays must keep the same length (three levels here, level 0 being 0 and free).
	/// </summary>
	public static float[] droneUpgradesValues;
	public static uint[] droneUpgradesPrices;

	/// <summary>
	/// Each Min/Max pair is the output range of a linear mapping below: a factor of 0 yields Min, 1
	/// yields Max; these are mutable statics, so changing them changes every later computed stat.
	/// </summary>
	public static float MinHealth = 3, MaxHealth = 15;

	public static float MinUpForce = 4, MaxUpForce = 10;
	public static float MinMaxVerticalSpeed = 6, MaxMaxVerticalSpeed = 12;

	public static float MinSideForce = 4, MaxSideForce = 10;
	public static float MinMaxHorizontalSpeed = 8, MaxMaxHorizontalSpeed = 20;

	public static float MinGravityScale = 0.1f, MaxGravityScale = 0.5f;

	/// <summary>
	/// Example: healthKoef 0.25 gives (15-3)*0.25+3 = 6; the int cast truncates, so 0.21 gives 5.52
	/// and becomes 5. The factor is not clamped, so values above 1 exceed MaxHealth.
	/// </summary>
	public static int GetHealthValue (float healthKoef) {
		return (int)((MaxHealth - MinHealth) * healthKoef + MinHealth);
	}

	/// <summary>
	/// Example: powerKoef 0.15 gives (10-4)*0.15+4 = 4.9; no clamping is applied.
	/// </summary>
	public static float GetUpForceValue (float powerKoef) {
		return (MaxUpForce - MinUpForce) * powerKoef + MinUpForce;
	}

	/// <summary>
	/// Uses the same power factor as GetUpForceValue, so power drives both lift and vertical speed
	/// cap; 0.15 gives 6*0.15+6 = 6.9.
	/// </summary>
	public static float GetMaxVerticalSpeedValue (float powerKoef) {
		return (MaxMaxVerticalSpeed - MinMaxVerticalSpeed) * powerKoef + MinMaxVerticalSpeed;
	}

	/// <summary>
	/// Example: speedKoef 0.2 gives (10-4)*0.2+4 = 5.2.
	/// </summary>
	public static float GetSideForceValue (float speedKoef) {
		return (MaxSideForce - MinSideForce) * speedKoef + MinSideForce;
	}

	/// <summary>
	/// Shares the speed factor with GetSideForceValue; 0.2 gives (20-8)*0.2+8 = 10.4.
	/// </summary>
	public static float GetMaxHorizontalSpeedValue (float speedKoef) {
		return (MaxMaxHorizontalSpeed - MinMaxHorizontalSpeed) * speedKoef + MinMaxHorizontalSpeed;
	}

	/// <summary>
	/// Example: massKoef 0.2 gives (0.5-0.1)*0.2+0.1 = 0.18.
	/// </summary>
	public static float GetGravityScaleValue (float massKoef) {
		return (MaxGravityScale - MinGravityScale) * massKoef + MinGravityScale;
	}

	public static int BoughtDrones {
		get {
			// Returns 0 before InitDroneData has created the array, instead of throwing.
			if (allDrones == null || allDrones.Length == 0) {
				return 0;
			}
			int count = 0;
			for (int i = 0, iLen = allDrones.Length; i < iLen; i++) {
				// Reads isBought on each slot, so every slot must hold a Drone; InitDrones fills
				// all sixteen.
				if (allDrones [i].isBought) {
					count++;
				}
			}
			return count;
		}
	}

	public static void InitDroneData () {

		// Upgrade value per level, read by index together with droneUpgradesPrices.
		droneUpgradesValues 	= new float[] 	{
			0f, 0.1f, 0.15f
		};

		// Price per upgrade level; uint, so no negative prices can be stored.
		droneUpgradesPrices 	= new uint[]	{
			0, 250, 750
		};

		// Drones are created first, then the three part arrays; the two bought-part loaders run
		// only after all four arrays exist.
		InitDrones ();
		InitDroneCores ();
		InitDroneBodies ();
		InitDroneBases ();

		LoadFromPlayerPrefsBoughtDroneBodies ();
		LoadFromPlayerPrefsBoughtDroneBases ();
	}

	private static void InitDrones () {
		// The size is fixed at 16; adding a drone means raising it, and any slot left unassigned
		// stays null and makes the loop at the end and BoughtDrones throw.
		allDrones = new Drone[16];

		// Drone 0 is the only one created with isBought true and a zero price, and it sets no
		// customPowerUpSlotIds.
		allDrones [0] = new Drone () {
			name = "RR52D Big Eagle",

			coreIndex = 0,
			defaultBodyIndex = 0,
			defaultBaseIndex = 0,

			currentBodyIndex = 0,
			currentBaseIndex = 0,

			isBought = true,
			droneIndex = 0,
			price = new Price {
				propellers = 000,
				nuts = 000,
				bolts = 000
			},
			supportedSkills = new byte[]{ 9, 2, 0 },
			healthBarValue = 0.25f,
			defaultPowerBarValue = 0.15f,
			defaultSpeedBarValue = 0.20f,
			massBarValue = 0.20f,
			map_id = 0
		};

		// customPowerUpSlotIds is given only on some drones; the others keep whatever default
		// Drone provides.
		allDrones [1] = new Drone () {
			name = "445RD The Bear",

			coreIndex = 1,
			defaultBodyIndex = 1,
			defaultBaseIndex = 1,
		
			currentBodyIndex = 1,
			currentBaseIndex = 1,

			isBought = false,
			droneIndex = 1,
			price = new Price {
				propellers = 220,
				nuts = 120,
				bolts = 180
			},
			supportedSkills = new byte[]{ 9, 4, 2, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				3
			},
			healthBarValue = 0.21f,
			defaultPowerBarValue = 0.23f,
			defaultSpeedBarValue = 0.25f,
			massBarValue = 0.24f,
			map_id = 0
		};

		// Drones 0 to 3 all use map_id 0.
		allDrones [2] = new Drone () {
			name = "YRRD2 Crow", 

			coreIndex = 2,
			defaultBodyIndex = 2,
			defaultBaseIndex = 2,

			currentBodyIndex = 2,
			currentBaseIndex = 2,
		

			isBought = false,
			droneIndex = 2,
			price = new Price {
				propellers = 100,
				nuts = 150,
				bolts = 140
			},
			supportedSkills = new byte[]{ 1, 4, 0, 255, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				3, 4
			},
			healthBarValue = 0.20f,
			defaultPowerBarValue = 0.28f,
			defaultSpeedBarValue = 0.25f,
			massBarValue = 0.3f,
			map_id = 0
		};

		allDrones [3] = new Drone () {
			name = "K82RD Charger",

			coreIndex = 3,
			defaultBodyIndex = 3,
			defaultBaseIndex = 3,
		
			currentBodyIndex = 3,
			currentBaseIndex = 3,

			isBought = false,
			droneIndex = 3,
			price = new Price {
				propellers = 172,
				nuts = 165,
				bolts = 144
			},
			supportedSkills = new byte[]{ 1, 4, 2, 0 },
			healthBarValue = 0.25f,
			defaultPowerBarValue = 0.26f,
			defaultSpeedBarValue = 0.3f,
			massBarValue = 0.3f,
			map_id = 0
		};

		// Drones 4 to 7 use map_id 1, with prices and bar values rising over the first group.
		allDrones [4] = new Drone () {
			name = "Y8RD2 Phantom",

			coreIndex = 4,
			defaultBodyIndex = 4,
			defaultBaseIndex = 4,
		
			currentBodyIndex = 4,
			currentBaseIndex = 4,

			isBought = false,
			droneIndex = 4,
			price = new Price {
				propellers = 450,
				nuts = 550,
				bolts = 500
			},
			supportedSkills = new byte[]{ 9, 255, 1, 0, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				1, 4
			},
			healthBarValue = 0.45f,
			defaultPowerBarValue = 0.6f,
			defaultSpeedBarValue = 0.65f,
			massBarValue = 0.5f,
			map_id = 1
		};

		// Sets no customPowerUpSlotIds, like drones 0, 3, 7, 10 and 12.
		allDrones [5] = new Drone () {
			name = "2KY22 The Barrel",

			coreIndex = 5,
			defaultBodyIndex = 5,
			defaultBaseIndex = 5,
		
			currentBodyIndex = 5,
			currentBaseIndex = 5,
		
			isBought = false,
			droneIndex = 5,
			price = new Price {
				propellers = 550,
				nuts = 585,
				bolts = 510
			},
			supportedSkills = new byte[]{ 7, 9, 2, 14, 3 },
			healthBarValue = 0.48f,
			defaultPowerBarValue = 0.52f,
			defaultSpeedBarValue = 0.40f,
			massBarValue = 0.42f,
			map_id = 1
		};

		allDrones [6] = new Drone () {
			name = "PR48Y Night Eye",

			coreIndex = 6,
			defaultBodyIndex = 6,
			defaultBaseIndex = 6,

			currentBodyIndex = 6,
			currentBaseIndex = 6,
		
			isBought = false,
			droneIndex = 6,
			price = new Price {
				propellers = 520,
				nuts = 420,
				bolts = 580
			},
			supportedSkills = new byte[]{ 7, 1, 2, 14, 0, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				5
			},
			healthBarValue = 0.58f,
			defaultPowerBarValue = 0.59f,
			defaultSpeedBarValue = 0.6f,
			massBarValue = 0.45f,
			map_id = 1
		};

		allDrones [7] = new Drone () {
			name = "NN40K Hunter",

			coreIndex = 7,
			defaultBodyIndex = 7,
			defaultBaseIndex = 7,
		
			currentBodyIndex = 7,
			currentBaseIndex = 7,

			isBought = false,
			droneIndex = 7,
			price = new Price {
				propellers = 580,
				nuts = 520,
				bolts = 480
			},
			supportedSkills = new byte[]{ 13, 14, 0, 9, 2 },
			healthBarValue = 0.52f,
			defaultPowerBarValue = 0.48f,
			defaultSpeedBarValue = 0.52f,
			massBarValue = 0.55f,
			map_id = 1
		};

		// Drones 8 to 11 use map_id 2.
		allDrones [8] = new Drone () {
			name = "M42RD Cold Wings",

			coreIndex = 8,
			defaultBodyIndex = 8,
			defaultBaseIndex = 8,

			currentBodyIndex = 8,
			currentBaseIndex = 8,

			isBought = false,
			droneIndex = 8,
			price = new Price {
				propellers = 890,
				nuts = 920,
				bolts = 900
			},
			supportedSkills = new byte[]{ 5, 9, 4, 7, 6, 13, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				6
			},
			healthBarValue = 0.75f,
			defaultPowerBarValue = 0.79f,
			defaultSpeedBarValue = 0.84f,
			massBarValue = 0.82f,
			map_id = 2
		};

		allDrones [9] = new Drone () {
			name = "MMK88 The Torque",

			coreIndex = 9,
			defaultBodyIndex = 9,
			defaultBaseIndex = 9,
		
			currentBodyIndex = 9,
			currentBaseIndex = 9,

			isBought = false,
			droneIndex = 9,
			price = new Price {
				propellers = 855,
				nuts = 940,
				bolts = 930
			},
			supportedSkills = new byte[]{ 0, 255, 14, 9, 1, 2, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				1, 6
			},
			healthBarValue = 0.7f,
			defaultPowerBarValue = 0.72f,
			defaultSpeedBarValue = 0.7f,
			massBarValue = 0.78f,
			map_id = 2
		};

		// Bar values stay in the 0.75 to 0.79 band shared by the map 2 drones.
		allDrones [10] = new Drone () {
			name = "RDK44 D-Train",

			coreIndex = 10,
			defaultBodyIndex = 10,
			defaultBaseIndex = 10,

			currentBodyIndex = 10,
			currentBaseIndex = 10,
		
			isBought = false,
			droneIndex = 10,
			price = new Price {
				propellers = 900,
				nuts = 925,
				bolts = 876 
			},
			supportedSkills = new byte[]{ 3, 4, 14, 3, 9, 5 },
			healthBarValue = 0.79f,
			defaultPowerBarValue = 0.75f,
			defaultSpeedBarValue = 0.78f,
			massBarValue = 0.78f,
			map_id = 2
		};

		allDrones [11] = new Drone () {
			name = "QK52R SkyLord",

			coreIndex = 11,
			defaultBodyIndex = 11,
			defaultBaseIndex = 11,

			currentBodyIndex = 11,
			currentBaseIndex = 11,
		
			isBought = false,
			droneIndex = 11,
			price = new Price {
				propellers = 880,
				nuts = 900,
				bolts = 910
			},
			supportedSkills = new byte[]{ 14, 1, 255, 4, 255},
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				2, 4
			},
			healthBarValue = 0.71f,
			defaultPowerBarValue = 0.74f,
			defaultSpeedBarValue = 0.78f,
			massBarValue = 0.70f,
			map_id = 2
		};

		// Drones 12 to 15 use map_id 3 and carry the highest prices, each currency from 1400 to
		// 1700.
		allDrones [12] = new Drone () {
			name = "F53AR Black Hole",

			coreIndex = 12,
			defaultBodyIndex = 12,
			defaultBaseIndex = 12,

			currentBodyIndex = 12,
			currentBaseIndex = 12,

			isBought = false,
			droneIndex = 12,
			price = new Price {
				propellers = 1500,
				nuts = 1580,
				bolts = 1650
			},
			supportedSkills = new byte[]{ 4, 12, 5, 7, 15, 14, 9 },
			healthBarValue = 0.90f,
			defaultPowerBarValue = 0.95f,
			defaultSpeedBarValue = 0.98f,
			massBarValue = 0.93f,
			map_id = 3
		};

		allDrones [13] = new Drone () {
			name = "T748K Grasshopper",

			coreIndex = 13,
			defaultBodyIndex = 13,
			defaultBaseIndex = 13,

			currentBodyIndex = 13,
			currentBaseIndex = 13,

			isBought = false,
			droneIndex = 13,
			price = new Price {
				propellers = 1650,
				nuts = 1526,
				bolts = 1545
			},
			supportedSkills = new byte[]{ 15, 9, 5, 255, 255, 13, 14 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				3,4
			},
			healthBarValue = 0.94f,
			defaultPowerBarValue = 0.92f,
			defaultSpeedBarValue = 0.83f,
			massBarValue = 0.92f,
			map_id = 3
		};

		allDrones [14] = new Drone () {
			name = "S500PR Mosquito",

			coreIndex = 14,
			defaultBodyIndex = 14,
			defaultBaseIndex = 14,

			currentBodyIndex = 14,
			currentBaseIndex = 14,

			isBought = false,
			droneIndex = 14,
			price = new Price {
				propellers = 1400,
				nuts = 1700,
				bolts = 1600
			},
			supportedSkills = new byte[]{ 255, 2, 14, 3, 1, 5, 9 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				0
			},
			healthBarValue = 0.96f,
			defaultPowerBarValue = 0.96f,
			defaultSpeedBarValue = 0.95f,
			massBarValue = 0.98f,
			map_id = 3
		};

		allDrones [15] = new Drone () {
			name = "L57EQ South Wind",

			coreIndex = 15,
			defaultBodyIndex = 15,
			defaultBaseIndex = 15,

			currentBodyIndex = 15,
			currentBaseIndex = 15,

			isBought = false,
			droneIndex = 15,
			price = new Price {
				propellers = 1450,
				nuts = 1658,
				bolts = 1620
			},
			supportedSkills = new byte[]{ 2, 8, 15, 9, 1, 255, 255 },
			customPowerUpSlotIds = new System.Collections.Generic.List<byte> (){
				5, 6
			},
			healthBarValue = 0.96f,
			defaultPowerBarValue = 0.90f,
			defaultSpeedBarValue = 0.91f,
			massBarValue = 0.91f,
			map_id = 3
		};

		// Runs only after every slot is assigned, so each drone's power-up and saved-data loading
		// sees the fully built array and the literal values set above.
		for (int i = 0, iLen = allDrones.Length; i < iLen; i++) {
			Drone drone = allDrones [i];

			// Called before the saved-data load for the same drone.
			drone.LoadAllSupportedPowerUps();
			drone.LoadFromPlayerPrefsDroneData ();
		}

	}            

}
