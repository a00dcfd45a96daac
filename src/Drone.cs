/*
 * Describes one drone profile: its part indices, its ownership, its upgrade levels and the stat
 * bars its flight physics come from. Bar values start from per-drone defaults and add the shared
 * DroneData upgrade steps up to the current level. DroneData functions then turn those bars into
 * forces, speeds, gravity and health. Ownership, installed parts and levels persist in PlayerPrefs
 * as one dash-separated string per drone index. Supported power-up slots persist in a separate
 * underscore-separated string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Drone
{
	public string name;

	public int coreIndex;

	public int defaultBodyIndex;

	public int currentBodyIndex;

	public int defaultBaseIndex;

	public int currentBaseIndex;

	public int droneIndex;

	public bool isBought;

	public Price price;

	public List<byte> customPowerUpSlotIds;

	public byte[] supportedSkills;

	public byte powerLevel;

	public byte speedLevel;

	public float healthBarValue;

	public float defaultPowerBarValue;

	public float defaultSpeedBarValue;

	public float massBarValue;

	public byte map_id;

	/// <summary>
	/// Each physics value below maps a bar value through a DroneData function. Power feeds upward
	/// force and vertical speed, speed feeds sideways force and horizontal speed, and mass and
	/// health use their own bars.
	/// </summary>
	public float UpForce
	{
		get
		{
			return DroneData.GetUpForceValue(PowerBarValue);
		}
	}

	public float MaxVerticalVelocity
	{
		get
		{
			return DroneData.GetMaxVerticalSpeedValue(PowerBarValue);
		}
	}

	public float SideForce
	{
		get
		{
			return DroneData.GetSideForceValue(SpeedBarValue);
		}
	}

	public float MaxHorizontalVelocity
	{
		get
		{
			return DroneData.GetMaxHorizontalSpeedValue(SpeedBarValue);
		}
	}

	public float GravityScale
	{
		get
		{
			return DroneData.GetGravityScaleValue(massBarValue);
		}
	}

	public int Health
	{
		get
		{
			return DroneData.GetHealthValue(healthBarValue);
		}
	}

	public float PowerBarValue
	{
		get
		{
			if (DroneData.droneUpgradesValues == null)
			{
				Debug.Log("DroneData.droneUpgradesValues == null");
				return 0f;
			}
			// Level 0 already adds step 0, since the loop is inclusive of the current level.
			// Example: default 0.3, steps [0.1, 0.05, 0.05] and level 1 give 0.3 + 0.1 + 0.05 =
			// 0.45.
			float value = defaultPowerBarValue;
			for (int i = 0; i < powerLevel + 1; i++)
			{
				value += DroneData.droneUpgradesValues[i];
			}
			return value;
		}
	}

	public float PowerBarValueNextLevel
	{
		get
		{
			if (DroneData.droneUpgradesValues == null)
			{
				Debug.Log("DroneData.droneUpgradesValues == null");
				return 0f;
			}
			// At the last step index there is no next level, and -1 signals that.
			if (powerLevel == DroneData.droneUpgradesValues.Length - 1)
			{
				return -1f;
			}
			// The current bar plus the single next step. With the example above at level 1, that
			// is 0.45 + 0.05 = 0.5.
			return PowerBarValue + DroneData.droneUpgradesValues[powerLevel + 1];
		}
	}

	public float SpeedBarValue
	{
		get
		{
			if (DroneData.droneUpgradesValues == null)
			{
				Debug.Log("DroneData.droneUpgradesValues == null");
				return 0f;
			}
			float value = defaultSpeedBarValue;
			for (int i = 0; i < speedLevel + 1; i++)
			{
				value += DroneData.droneUpgradesValues[i];
			}
			return value;
		}
	}

	public float SpeedBarValueNextLevel
	{
		get
		{
			if (DroneData.droneUpgradesValues == null)
			{
				Debug.Log("DroneData.droneUpgradesValues == null");
				return 0f;
			}
			if (speedLevel == DroneData.droneUpgradesValues.Length - 1)
			{
				return -1f;
			}
			return SpeedBarValue + DroneData.droneUpgradesValues[speedLevel + 1];
		}
	}

	/// <summary>
	/// The next step as a truncated percentage: a step of 0.05 gives 5. The result is -1 at max
	/// level.
	/// </summary>
	public int PowerNextLevelProcentage
	{
		get
		{
			if (powerLevel == DroneData.droneUpgradesValues.Length - 1)
			{
				return -1;
			}
			return (int)(DroneData.droneUpgradesValues[powerLevel + 1] * 100f);
		}
	}

	public int SpeedNextLevelProcentage
	{
		get
		{
			if (speedLevel == DroneData.droneUpgradesValues.Length - 1)
			{
				return -1;
			}
			return (int)(DroneData.droneUpgradesValues[speedLevel + 1] * 100f);
		}
	}

	public Price NextPowerUpgradePrice
	{
		get
		{
			if (powerLevel >= DroneData.droneUpgradesValues.Length - 1)
			{
				return null;
			}
			// The price is basePrice × (map_id + 2): a base of 100 gives 200 on map 0 and 400 on
			// map 2. The result is null at or beyond the last level.
			uint basePrice = DroneData.droneUpgradesPrices[powerLevel + 1];
			return new Price
			{
				batteries = basePrice + basePrice * (map_id + 1u)
			};
		}
	}

	public Price NextSpeedUpgradePrice
	{
		get
		{
			if (speedLevel >= DroneData.droneUpgradesValues.Length - 1)
			{
				return null;
			}
			uint basePrice = DroneData.droneUpgradesPrices[speedLevel + 1];
			return new Price
			{
				batteries = basePrice + basePrice * (map_id + 1u)
			};
		}
	}

	/// <summary>
	/// Stored as int 1 or 0 under a per-drone key. A missing key reads as not new.
	/// </summary>
	public bool IsNewlyUnlocked
	{
		get
		{
			return PlayerPrefs.GetInt(string.Format("NewDrone_{0}", droneIndex), 0) > 0;
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt(string.Format("NewDrone_{0}", droneIndex), 1);
			}
			else
			{
				PlayerPrefs.SetInt(string.Format("NewDrone_{0}", droneIndex), 0);
			}
		}
	}

	public override string ToString()
	{
		return string.Format("Drone Profile {0} : Core - > {1} : Body - > {2} : Base - > {3}", name, coreIndex, currentBodyIndex, currentBaseIndex);
	}

	/// <summary>
	/// Each part accessor returns null, with a log, when its index is -1 or past the DroneData
	/// array.
	/// </summary>
	public DronePart Core
	{
		get
		{
			if (coreIndex == -1 || coreIndex >= DroneData.allDroneCores.Length)
			{
				Debug.Log("coreIndex is wrong : " + coreIndex);
				return null;
			}
			return DroneData.allDroneCores[coreIndex];
		}
	}

	public DronePartBody Body
	{
		get
		{
			if (currentBodyIndex == -1 || currentBodyIndex >= DroneData.allDroneBodies.Length)
			{
				Debug.Log("currentBodyIndex is wrong : " + currentBodyIndex);
				return null;
			}
			return DroneData.allDroneBodies[currentBodyIndex];
		}
	}

	public DronePart Base
	{
		get
		{
			if (currentBaseIndex == -1 || currentBaseIndex >= DroneData.allDroneBases.Length)
			{
				Debug.Log("coreIndex is wrong : " + currentBaseIndex);
				return null;
			}
			return DroneData.allDroneBases[currentBaseIndex];
		}
	}

	public void LoadFromPlayerPrefsDroneData()
	{
		string key = string.Format("DroneData_{0}", droneIndex);
		// When nothing is saved, only drone 0 defaults to bought. The default parts and the
		// current levels fill the rest of the string.
		string defValue = string.Format("{0}-{1}-{2}-{3}-{4}", (droneIndex != 0) ? 0 : 1, defaultBodyIndex, defaultBaseIndex, powerLevel, speedLevel);
		ReadDroneDataFromString(PlayerPrefs.GetString(key, defValue));
	}

	public void SaveToPlayerPrefsDroneData()
	{
		string key = string.Format("DroneData_{0}", droneIndex);
		PlayerPrefs.SetString(key, SaveString);
	}

	/// <summary>
	/// The format is bought-body-base-power-speed, for example "1-2-0-3-1". ReadDroneDataFromString
	/// parses it back.
	/// </summary>
	public string SaveString
	{
		get
		{
			return string.Format("{0}-{1}-{2}-{3}-{4}", isBought ? 1 : 0, currentBodyIndex, currentBaseIndex, powerLevel, speedLevel);
		}
	}

	/// <summary>
	/// Accepts 3 or 5 fields. A 3-field string gets "-0-0" appended, so both levels become 0. Any
	/// other count is logged and leaves every field unchanged. Non-numeric fields make the Parse
	/// calls throw.
	/// </summary>
	public void ReadDroneDataFromString(string droneData)
	{
		string[] parts = droneData.Split('-');
		if (parts.Length != 3 && parts.Length != 5)
		{
			Debug.Log("Lenght of drone data is wrond. Drone index : " + droneIndex);
			Debug.Log("Returned data : " + droneData);
			return;
		}
		if (parts.Length == 3)
		{
			droneData += "-0-0";
			parts = droneData.Split('-');
		}
		isBought = int.Parse(parts[0]) == 1;
		currentBodyIndex = int.Parse(parts[1]);
		currentBaseIndex = int.Parse(parts[2]);
		powerLevel = byte.Parse(parts[3]);
		speedLevel = byte.Parse(parts[4]);
	}

	/// <summary>
	/// If no key exists, the current slots are saved as the initial value. If the saved count
	/// differs from the slot count, the current slots are kept. Otherwise each slot is overwritten
	/// from the saved list.
	/// </summary>
	public void LoadAllSupportedPowerUps()
	{
		if (supportedSkills == null)
		{
			return;
		}
		string key = string.Format("DronePowerUps_{0}", droneIndex);
		if (!PlayerPrefs.HasKey(key))
		{
			SaveAllSupportedPowerUps();
			return;
		}
		string[] savedSkills = PlayerPrefs.GetString(key).Split('_');
		if (savedSkills.Length != supportedSkills.Length)
		{
			Debug.Log("string split count != all supported");
			return;
		}
		for (int i = 0; i < supportedSkills.Length; i++)
		{
			supportedSkills[i] = byte.Parse(savedSkills[i]);
		}
	}

	/// <summary>
	/// Joins the slots with '_', for example [3, 0, 5] → "3_0_5". The count check in
	/// LoadAllSupportedPowerUps relies on this order.
	/// </summary>
	public void SaveAllSupportedPowerUps()
	{
		if (supportedSkills == null)
		{
			return;
		}
		string key = string.Format("DronePowerUps_{0}", droneIndex);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(supportedSkills[0]);
		for (int i = 1; i < supportedSkills.Length; i++)
		{
			stringBuilder.Append(string.Format("_{0}", supportedSkills[i]));
		}
		PlayerPrefs.SetString(key, stringBuilder.ToString());
	}
}
