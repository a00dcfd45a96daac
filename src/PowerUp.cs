/*
 * Holds one power-up's level, its per-level values and prices, and its description text, and
 * applies upgrades paid for with player points. InitPowerUp must run first: it allocates the
 * six-entry values array, fills it and the description through RefreshPowerUpInfo, and sets
 * currentValue from the current level. SetLevelPrices fills the separate prices array read by
 * CurrentUpgradePrice and UpgradePowerUp. currentValue counts down from the level's value,
 * UpdateProgressImage shows how much of it is used up, and ResetCurrentValue restores it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Power up.
/// </summary>
public class PowerUp
{

	public bool isActive;
	public PowerUpType type;

	/// <summary>
	/// Set only by InitPowerUp; until then ResetCurrentValue logs and returns without touching
	/// currentValue.
	/// </summary>
	private bool isInitialized;
	
	public byte startTime;

	/// <summary>
	/// Index into values and prices, from 0 to 5; index N-1 is "Level N" in the description.
	/// </summary>
	public byte currentLevel;
	public int currentValue;
	public string name;
	public byte requiredMap;
	public Image imgCurrentValue;

	public string powerUpInfo;

	public int [] prices;

	public int [] values;

	
	/// <summary>
	/// Value at the current level, so level index 2 of a timed power-up gives 26.
	/// </summary>
	public int CurrentInitialValue{

		get{ return values[currentLevel]; }
		
	}

	/// <summary>
	/// Price of the next level, or -1 when currentLevel is the last index of prices; level index 1
	/// returns prices[2].
	/// </summary>
	public int CurrentUpgradePrice{

		get{

			if(currentLevel == prices.Length - 1)
				return -1;

			return prices[currentLevel + 1];

		}
		
	}
	
	public void ResetCurrentValue(){
		
		if(!isInitialized){
			Debug.Log("Power up not initialized : " + type);
			return;
		}
		
		currentValue = CurrentInitialValue;
		
	}
	
	/// <summary>
	/// values must be allocated before RefreshPowerUpInfo writes to it. isInitialized is set first
	/// so that ResetCurrentValue does not return early.
	/// </summary>
	public void InitPowerUp(PowerUpType type, byte currentLevel){

		this.isInitialized = true;
		this.type = type;
		this.currentLevel = currentLevel;

		values = new int[6];
		
		RefreshPowerUpInfo();

		ResetCurrentValue();

	}

	/// <summary>
	/// The first level costs nothing, so index 0 is 0 and each argument is the price of reaching
	/// the next level.
	/// </summary>
	public void SetLevelPrices(int levelTwo, int levelThree, int levelFour, int levelFive, int levelSix){

		prices = new int[6];
		prices [0] = 0;
		prices [1] = levelTwo;
		prices [2] = levelThree;
		prices [3] = levelFour;
		prices [4] = levelFive;
		prices [5] = levelSix;
	}

	/// <summary>
	/// Sets the six values for the type and builds the description, with the summary text on the
	/// first line and one line per level after it. A type with no case changes neither the values
	/// nor the text.
	/// </summary>
	public void RefreshPowerUpInfo(){

		switch (type) {

			case PowerUpType.Health: 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;

				powerUpInfo =  string.Format("Use this Power UP to get double health to your drone for certain amount of time.\n" +
				                                   "Level 1 : {0}sec\nLevel 2 : {1}sec\nLevel 3 : {2}sec\n" +
					                               		 "Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", 
				                                   values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.Camouflage : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;

				powerUpInfo = string.Format("This Power Up will make your drone invisible for certain amount of time.\n" +
					"Level 1 : {0} sec\nLevel 2 : {1} sec\nLevel 3 : {2} sec\n" +
					"Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);

				break;

			case PowerUpType.Stun :
				values[0] = 1;
				values[1] = 2;
				values[2] = 3;
				values[3] = 4;
				values[4] = 5;
				values[5] = 6;
				powerUpInfo = "With this Power Up you can make your opponent unable to move for 5 sec.\n" +
					"Level 1 : One time\nLevel 2 : Two times\nLevel 3 : Three times\nLevel 4 : Four times\n"+
							"Level 5 : Five times\nLevel 6 : Six times";
				break;

			case PowerUpType.Magnet :
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;

				powerUpInfo =  string.Format("This Power Up will make crates, batteries and power ups to automatically come to you once you are near them. It will last for a certain amount of time." +
					"\nLevel 1 : {0} sec\nLevel 2 : {1} sec\nLevel 3 : {2} sec\n" +
					"Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.Radar : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("The Radar is crutial. It will alow you to see your opponent Power Ups and Health, also it will neutralize the camouflage of your opponent.\n" +
					"Level 1 : {0} sec\nLevel 2 : {1} sec\nLevel 3 : {2} sec\n" +
					"Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.PortalJump : 
				values[0] = 1;
				values[1] = 2;
				values[2] = 3;
				values[3] = 4;
				values[4] = 5;
				values[5] = 6;

				powerUpInfo = string.Format("Use the Teleport to quickly jump to the other end of the map or right above a crate or delivery zone.\n" +
					"Level 1 : {0} time\nLevel 2 : {1} times\nLevel 3 : {2} times\n" +
					"Level 4 : {3} times\nLevel 5 : {4} times\nLevel 6 : {5} times", values[0], values[1], values[2], values[3], values[4], values[5]);


				break;

			case PowerUpType.Overclock : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Overclock will give you incredible boost for amount of time.\n" +
					"Level 1 : {0} sec \nLevel 2 : {1} sec\nLevel 3 : {2} sec\n" +
					"Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.Bomb : 
				values[0] = 1;
				values[1] = 2;
				values[2] = 3;
				values[3] = 4;
				values[4] = 5;
				values[5] = 6;
				powerUpInfo = string.Format("Deploy bombs anywhere on the level and get out! It will explode in 3 sec.\n" +
					"Level 1 : {0} bomb\nLevel 2 : {1} bombs\nLevel 3 : {2} bombs\n" +
					"Level 4 : {3} bombs\nLevel 5 : {4} bombs\nLevel 6 : {5} bombs",  values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.ForceField : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Force Field will make you immortal and it will push your opponent if near you.\n" +
					"Level 1 : {0} sec \nLevel 2 : {1} sec\nLevel 3 : {2} sec\n" +
					"Level 4 : {3} sec\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.Rocket : 
				values[0] = 1;
				values[1] = 2;
				values[2] = 3;
				values[3] = 4;
				values[4] = 5;
				values[5] = 6;
				powerUpInfo = string.Format("Destroy your enemy with rocket launcher.\n" +
					"Level 1 : {0} rocket\nLevel 2 : {1} rockets\nLevel 3 : {2} rockets\n" +
					"Level 4 : {3} rockets\nLevel 5 : {4} rockets\nLevel 6 : {5} rockets", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.SlowDown : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Slows down the enemy for amount of time.\n" +
					"Level 1 : {0} sec\nLevel 2 : {1} secs\nLevel 3 : {2} secs\n" +
					"Level 4 : {3} secs\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.RepairDrones : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Every 1.5sec your health will increase by 1 heath point no matter what. \n" +
					"Level 1 : {0} sec\nLevel 2 : {1} secs\nLevel 3 : {2} secs\n" +
					"Level 4 : {3} secs\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.EnemyTeleport : 
				values[0] = 1;
				values[1] = 2;
				values[2] = 3;
				values[3] = 4;
				values[4] = 5;
				values[5] = 6;
				powerUpInfo = string.Format("Teleports your enemy to few remote places on the map.\n" +
					"Level 1 : {0} time\nLevel 2 : {1} times\nLevel 3 : {2} times\n" +
							"Level 4 : {3} times\nLevel 5 : {4} times\nLevel 6 : {5} times", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.ReverseControl : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Reverses the control of the enemy drone. \n" +
					"Level 1 : {0} sec\nLevel 2 : {1} secs\nLevel 3 : {2} secs\n" +
					"Level 4 : {3} secs\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.DamageDrones : 
				values[0] = 10;
				values[1] = 18;
				values[2] = 26;
				values[3] = 34;
				values[4] = 42;
				values[5] = 50;
				powerUpInfo = string.Format("Damage Field will drain your opponent health.\n" +
					"Level 1 : {0} sec\nLevel 2 : {1} secs\nLevel 3 : {2} secs\n" +
					"Level 4 : {3} secs\nLevel 5 : {4} sec\nLevel 6 : {5} sec", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

			case PowerUpType.MachineGun : 
				values[0] = 10;
				values[1] = 15;
				values[2] = 20;
				values[3] = 25;
				values[4] = 30;
				values[5] = 35;
				powerUpInfo = string.Format("Once you are near your opponent machine gun will take him down.\n" +
					"Level 1 : {0} round\nLevel 2 : {1} rounds\nLevel 3 : {2} rounds\n" +
					"Level 4 : {3} rounds\nLevel 5 : {4} rounds\nLevel 6 : {5} rounds", values[0], values[1], values[2], values[3], values[4], values[5]);
				break;

		default:
				break;
		}

		// Splitting on newline characters puts the summary at index 0 and level N at index N. The
		// current level's line is wrapped in a green rich-text tag, so currentLevel 2 highlights
		// the "Level 3" line.
		string[] split = powerUpInfo.Split(Environment.NewLine.ToCharArray());

		split[currentLevel+1] = string.Format("<color=#1DDB16FF>{0}</color>", split[currentLevel+1]);
		
		// The lines are joined again with AppendLine, then the arena name looked up from
		// requiredMap is added in white.
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		
		int length = split.Length;
		for (int i = 0; i < length; i++) {
			sb.AppendLine(split[i]);			
		}
		
		powerUpInfo = sb.ToString();
		powerUpInfo += string.Format ("\n <color=#FFFFFFFF>Required arena : {0}</color>", PlayerData.MapIdToName (requiredMap));
		powerUpInfo += Environment.NewLine;
	
	}
	
	/// <summary>
	/// The level is raised, then the value is reset to the new level's. The new level is saved
	/// through PlayerData.PowerUpsString.
	/// </summary>
	public void UpgradePowerUp(){

		// At the last level nothing happens, so the -1 from CurrentUpgradePrice is never charged.
		// A player with fewer points than the price is left unchanged.
		if (currentLevel == prices.Length - 1)
			return;

		if (PlayerData.Points < CurrentUpgradePrice)
			return;

		// Points are taken before the level rises, so the charge is the price of the new level.
		PlayerData.IncrementPoints(-CurrentUpgradePrice);
		currentLevel++;
		// currentValue is refilled to the new level's value.
		ResetCurrentValue();
		PlayerPrefs.SetString("PowerUps", PlayerData.PowerUpsString);

		// Mixpanel receives an upgrade event and a profile property, named after the type, that
		// holds the new level.
		Mixpanel.SendEvent ("Power Up Upgraded");
		Mixpanel.SetProfileCustomParam (string.Format ("Power Up {0}", type.ToString ()), currentLevel);

		// Index 5 is the sixth and last level.
		if (currentLevel == 5) {
			PlayerData.IncrementAchievement(5, 1); //Upgrade power up achievement
		}
	}


	public void UpdateProgressImage(){

		if (imgCurrentValue == null) {
			Debug.Log("imgCurrentValue == null");
			return;
		}

		// The fill shows the used share: currentValue 9 of 18 gives 1 - 0.5 = 0.5, and a full
		// value gives 0.
		imgCurrentValue.fillAmount = 1f - (float)currentValue / CurrentInitialValue;
		
	}
	
	
	public void ResetStartTime(){
		
		// Records the level timer at the moment of activation.
		startTime = LevelManagerScript.instance.timer;
		
	}
	
	
	
}

/// <summary>
/// Health is 0 and each following name is one more, ending with MachineGun at 15.
/// </summary>
public enum PowerUpType {
	Health = 0, Camouflage, Stun, Magnet, Radar, PortalJump, Overclock, Bomb, ForceField, Rocket, SlowDown, RepairDrones, EnemyTeleport, ReverseControl, DamageDrones, MachineGun = 15
}
