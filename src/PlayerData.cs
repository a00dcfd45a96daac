/*
 * Keeps the player's saved state, game tuning tables and shared helpers in one static class backed
 * by Unity PlayerPrefs. Most saved values sit behind properties that load a private cache from
 * PlayerPrefs on first read and write through to it on every set. The Increment methods read those
 * properties, clamp the result and store it back. Many reward and rank tables switch on
 * UnlockedMapId, which IncrementRank derives from Rank through mapsThresholds. CheckPlayerPrefs
 * should run before any cached value is read. InitStaticData must run before the power-up,
 * achievement, map-threshold and prize helpers are used, because it fills the lists, arrays and
 * random generator they read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


public static class PlayerData
{

    public static int pin = 0;

    #region FREE CHESTS

    	#region FREE VIDEO AD CHEST
		
		/// <summary>
		/// Bounds for GetFreeVideoAdChestPrize. Both ends are inclusive because the prize code adds
		/// 1 to the maximum before calling System.Random.Next.
		/// </summary>
		public static int freeAdChestPrizeMin = 1;
		public static int freeAdchestPrizeMax = 5;
	
	#endregion

	#region FREE TIMER CHEST
		
		/// <summary>
		/// Bounds used by GetFreeTimerChestPrize. Batteries use their own wider pair, and all four
		/// bounds are inclusive.
		/// </summary>
		public static int freeTimerChestPrizeMin = 2;
		public static int freeTimerChestPrizeMax = 6;
		public static int freeTimerChestPrizeBatteriesMin = 2;
		public static int freeTimerChestPrizeBatteriesMax = 7;
	
	#endregion

	#region DOUBLE CHESTS

		/// <summary>
		/// Bounds used by GetDoubleChestPrize. Batteries are drawn from the separate 500 to 2000
		/// pair.
		/// </summary>
		public static int doubleChestPrizeMin = 70;
		public static int doubleChestPrizeMax = 120;
		public static int doubleChestPrizeBatteriesMin = 500;
		public static int doubleChestPrizeBatteriesMax = 2000;
	
	#endregion

	#endregion

	#region WIN CHESTS

		/// <summary>
		/// Lower bound of each win chest roll for the unlocked map. Ids outside 0 to 3 fall back to
		/// the map 0 value, and GetWinChestPrize multiplies the battery roll by 10 afterwards.
		/// </summary>
		public static int WinChestPrizeMin
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return 4;
				case 1:
					return 6;
				case 2:
					return 8;
				case 3:
					return 10;
				default:
					return 4;
				}
			}
		}

		/// <summary>
		/// Upper bound paired with WinChestPrizeMin. At map 2 the rolls run from 8 to 14, so
		/// batteries land between 80 and 140.
		/// </summary>
		public static int WinChestPrizeMax
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return 10;
				case 1:
					return 12;
				case 2:
					return 14;
				case 3:
					return 16;
				default:
					return 10;
				}
			}
		}
	
	#endregion	

	#region NEW MAP REWARDS
	
		/// <summary>
		/// Looks up the currently stored map. If read after IncrementRank has raised UnlockedMapId,
		/// it gives the newly reached map's amount.
		/// </summary>
		public static int NewMapUnlockReward
		{
			get {
				return GetMapRewardAmount(UnlockedMapId);
			}
		}
	#endregion

	#region LOOKING FOR OPPONENT

		/// <summary>
		/// LookForOpponentTime samples between these two values on every read.
		/// </summary>
		public static float minLookingForOpponentTime = 4f;
		public static float maxLookingForOpponentTime = 8f;
		public static float checkForOpponentFrequency = 0.15f;

	#endregion

	#region POWER UP 

		public static int PowerUpUseChanceNoob = 90;

		/// <summary>
		/// The value drops as higher maps are unlocked. Ids beyond 3 reuse the map 0 value.
		/// </summary>
		public static int PowerUpUseChanceNormal
		{
			get {
				switch (UnlockedMapId) {
                case 0:
                    return 70; 
                case 1:
					return 55;
				case 2:
					return 40;
				case 3:
					return 25;
				default:
					return 70;
				}
			}
		}

		/// <summary>
		/// Reads mapsThresholds, so InitMapsInfo must have run first. At map 3 the early return
		/// also keeps UnlockedMapId + 1 inside the four-entry array. Otherwise 60 is returned once
		/// Rank reaches 90 percent of the next map's threshold: at map 0 the next threshold is 400,
		/// so a rank of 360 or more gives 60 and 359 gives 101.
		/// </summary>
		public static int NextMapAIDroneMatchChance
		{
			get {
				if (UnlockedMapId == 3) return 101;
				if ((mapsThresholds [UnlockedMapId + 1] * 0.9f) <= Rank) return 60;
				return 101;
			}
		}

		public static int gainedRankDraw = 0;
		public static byte reconnectThreshold = 6;
		public static byte version = 9;

		public static int crateSuddenDeathTimer = 50;

	#endregion

	#region RANKS REWARDS

		/// <summary>
		/// Rank added for a normal win, rising with the unlocked map. Ids beyond 3 use the map 0
		/// value.
		/// </summary>
		public static int GainedRankWin
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return 10;
				case 1:
					return 12;
				case 2:
					return 15;
				case 3:
					return 18;
				default:
					return 10;
				}
			}
		}

		/// <summary>
		/// Already negative, so the value can go straight into IncrementRank, which clamps the
		/// resulting rank at zero.
		/// </summary>
		public static int GainedRankLoose
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return -5;
				case 1:
					return -10;
				case 2:
					return -14;
				case 3:
					return -18;
				default:
					return -5;
				}
			}
		}

		/// <summary>
		/// Sudden death counterpart of GainedRankWin, with a smaller spread between the first and
		/// last map.
		/// </summary>
		public static int GainedRankWinSuddenDeath
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return 12;
				case 1:
					return 14;
				case 2:
					return 16;
				case 3:
					return 18;
				default:
					return 12;
				}
			}
		}

		public static int GainedRankLooseSuddenDeath
		{
			get {
				switch (UnlockedMapId) {
				case 0:
					return -7;
				case 1:
					return -12;
				case 2:
					return -14;
				case 3:
					return -16;
				default:
					return -5;
				}
			}
		}

	#endregion

	#region REWARDS

		#region WIN BATTLE

			/// <summary>
			/// Lower and upper battle-win rewards for each map. Ids beyond 3 fall back to map 0's
			/// 80 and 120.
			/// </summary>
			public static int MinRewardWinBattle
			{
				get {
					switch (UnlockedMapId) {
					case 0:
						return 80;
					case 1:
						return 120;
					case 2:
						return 280;
					case 3:
						return 360;
					default:
						return 80;
					}
				}
			}

            public static int MaxRewardWinBattle
            {
                get
                {
                    switch (UnlockedMapId)
                    {
                        case 0:
                            return 120;
                        case 1:
                            return 200;
                        case 2:
                            return 360;
                        case 3:
                            return 420;
                        default:
                            return 120;
                    }
                }
            }
	    #endregion
	#endregion

    // opponent Info
    public static uint OpponentId = 0;
    /// <summary>
    /// Opponent stats live only in these static fields and are never written to PlayerPrefs.
    /// </summary>
    public static string OpponentName;
    public static uint OpponentRank;
    public static uint OpponentDailyRank;
    public static uint OpponentWins;
    public static uint OpponentLosses;

    /// <summary>
    /// Not reset by ClearOpponentData.
    /// </summary>
    public static Drone OpponentDroneProfile;

    /// <summary>
    /// Lives for the whole process. No member of this class adds to it or clears it.
    /// </summary>
    public static Dictionary<string, byte[]> cachedAIs = new Dictionary<string, byte[]>();

    /// <summary>
    /// Each read samples a new value from UnityEngine.Random, so store the result if the same
    /// duration is needed twice.
    /// </summary>
    public static float LookForOpponentTime {
		get {
			return UnityEngine.Random.Range(minLookingForOpponentTime, maxLookingForOpponentTime);
		}
	}

    /// <summary>
    /// CheckPlayerPrefs compares this with the saved PlayerPrefsVersion key. Raising it wipes every
    /// saved key on the next check.
    /// </summary>
    private static int playerPrefsVersion = 1;
    /// <summary>
    /// -1 marks the cache as not loaded, so a saved state of 0 is still cached after the first
    /// read.
    /// </summary>
    private static int _tutorialState = -1;
    public static int TutorialState {
        get {
            if (_tutorialState == -1) _tutorialState = PlayerPrefs.GetInt("TutorialState", 0);
            return _tutorialState;
        }
        set {
            _tutorialState = value;
            PlayerPrefs.SetInt("TutorialState", _tutorialState);
        }
    }

    #region Colors
		/// <summary>
		/// Each read builds a new Color from 8-bit channels through Color32's implicit conversion.
		/// </summary>
		public static Color GameGreenDarkColor
		{
			get{ return new Color32(131, 169, 12, 255); }
		}
		
		public static Color GameGreenColor
		{
			get{ return new Color32(36, 212, 44, 255); }
		}

	    public static Color GameBlueColor
		{
			get{ return new Color32(0, 111, 164, 255); }
		}

		public static Color GameOrangeColor
		{
			get{ return new Color32(240, 194, 54, 255); }
		}
	#endregion

    #region DateTime
    
    /// <summary>
    /// Seconds since the Unix epoch. Convert.ToInt64 rounds fractional seconds to the nearest whole
    /// number instead of truncating them.
    /// </summary>
    public static long ToUnixTimeUTC(DateTime date) {
        var epoc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Convert.ToInt64((date - epoc).TotalSeconds);
    }
    
    /// <summary>
    /// DateTime subtraction ignores Kind, so the result counts the wall-clock reading of date from
    /// 1970. ServerUnixTime and the crates chest timer use this variant with DateTime.Now.
    /// </summary>
    public static long ToUnixTime(DateTime date) {
        var epoc = new DateTime(1970, 1, 1, 0, 0, 0);
        return Convert.ToInt64((date - epoc).TotalSeconds);
    }

    

    /// <summary>
    /// Inverse of ToUnixTime. The returned DateTime has unspecified kind.
    /// </summary>
    public static DateTime FromUnixTime(long unixTime) {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
        return epoch.AddSeconds(unixTime);
    }
    #endregion

    /// <summary>
    /// Not cached: every access goes straight to PlayerPrefs. ShowFacebookFeature and ShowMenuNames
    /// gate on it.
    /// </summary>
    public static int LaunchCount 
    {
        get 
        {
            return PlayerPrefs.GetInt("LaunchCount", 0);
        }

        set
        {
            PlayerPrefs.SetInt("LaunchCount", value);
        }
    }

    #region Local Data

    /// <summary>
    /// A cached 0 means not loaded, so while the saved value is 0 every read queries PlayerPrefs
    /// again. The uint is stored through an int cast, and values above int.MaxValue come back
    /// unchanged after the cast back.
    /// </summary>
    private static uint _id = 0;
	public static uint ID 
    {
		get {
			if (_id == 0) _id = (uint)PlayerPrefs.GetInt("ID", 0);
			return _id;
		}
        set {
			_id = value;
            PlayerPrefs.SetInt("ID", (int)_id);
        }
	}

	/// <summary>
	/// Uses the same zero-marker cache as ID. This setter does not touch UnlockedMapId; only
	/// IncrementRank moves the map forward.
	/// </summary>
	private static uint _rank = 0;
	public static uint Rank {
		get {
			if (_rank == 0) _rank = (uint)PlayerPrefs.GetInt("Rank", 0);
			return _rank;
		}
		set {
			_rank = value;
            PlayerPrefs.SetInt("Rank", (int)_rank);
		}
	}

    /// <summary>
    /// When nothing is saved, the getter falls back to the current Rank without storing it. With a
    /// saved 0 and Rank 250 it returns 250, while PlayerPrefs keeps 0 until the setter runs.
    /// </summary>
    private static uint _highestRank = 0;
    public static uint HighestRank {
        get {
            if (_highestRank == 0) _highestRank = (uint)PlayerPrefs.GetInt("HighestRank", 0);
            if (_highestRank == 0) _highestRank = Rank;
            return _highestRank;
        }
        set {
            _highestRank = value;
            PlayerPrefs.SetInt("HighestRank", (int)_highestRank);
        }
    }

	private static uint _dailyRank = 0; 
	public static uint DailyRank {
		get {
			if (_dailyRank == 0) _dailyRank = (uint)PlayerPrefs.GetInt("DailyRank", 0);
			return _dailyRank;
		}
		set {
			_dailyRank = value;
            PlayerPrefs.SetInt("DailyRank", (int)_dailyRank);
		}
	}

    private static uint _points = 0;
    public static uint Points {
		get {
			if (_points == 0) _points = (uint)PlayerPrefs.GetInt("Points", 0);
			return _points;
		}
		set {
			_points = value;
            PlayerPrefs.SetInt("Points", (int)_points);
		}
	}
    

	private static uint _bolts = 0; 
	public static uint Bolts {
		get {
			if (_bolts == 0) _bolts = (uint)PlayerPrefs.GetInt("Bolts", 0);
			return _bolts;
		}
		set {
			_bolts = value;
            PlayerPrefs.SetInt("Bolts", (int)_bolts);
		}
	}

	private static uint _propellers = 0;
    public static uint Propellers {
		get {
			if (_propellers == 0) _propellers = (uint)PlayerPrefs.GetInt("Propellers", 0);
			return _propellers;
		}
		set {
			_propellers = value;
            PlayerPrefs.SetInt("Propellers", (int)_propellers);
		}
	}

	private static uint _nuts = 0; 
	public static uint Nuts {
		get {
			if (_nuts == 0) _nuts = (uint)PlayerPrefs.GetInt("Nuts", 0);
			return _nuts;
		}
		set {
			_nuts = value;
            PlayerPrefs.SetInt("Nuts", (int)_nuts);
		}
	}

    /// <summary>
    /// The empty string is the not-loaded marker. A missing key yields "Player".
    /// </summary>
    private static string _myName = String.Empty;
    public static string MyName {
		get {
			if (_myName == String.Empty) _myName = PlayerPrefs.GetString("PlayerNickname", "Player");
			return _myName;
		}
		set {
			_myName = value;
            PlayerPrefs.SetString("PlayerNickname", _myName);
		}
	}

    public static float WinLooseRatio {
        get {
            // With zero losses this divides by zero and gives infinity, or NaN when wins are also 0.
            return Wins / (float)Losses;
        }
    }

    public static bool IsPlayerNoob {
        get {
            // A new player with no results (NaN) counts as a beginner.
            return UnlockedMapId == 0 && !(WinLooseRatio > 1);
        }
    }

	/// <summary>
	/// Wins and Losses feed WinLooseRatio and through it IsPlayerNoob.
	/// </summary>
	private static uint _wins = 0;
	public static uint Wins {
		get {
			if (_wins == 0) _wins = (uint)PlayerPrefs.GetInt("Wins", 0);
			return _wins;
		}
		set {
			_wins = value;
            PlayerPrefs.SetInt("Wins", (int)_wins);
		}
	}

	private static uint _suddenWins = 0;
	public static uint SuddenWins {
		get {
			if (_suddenWins == 0) _suddenWins = (uint)PlayerPrefs.GetInt("SuddenWins", 0);
			return _suddenWins;
		}
		set {
			_suddenWins = value;
            PlayerPrefs.SetInt("SuddenWins", (int)_suddenWins);
		}
	}

	private static uint _losses = 0;
	public static uint Losses {
		get {
			if (_losses == 0) _losses = (uint)PlayerPrefs.GetInt("Losses", 0);
			return _losses;
		}
		set {
			_losses = value;
            PlayerPrefs.SetInt("Losses", (int)_losses);
		}
	}

	private static uint _suddenLosses = 0;
	public static uint SuddenLosses {
		get {
			if (_suddenLosses == 0) _suddenLosses = (uint)PlayerPrefs.GetInt("SuddenLosses", 0);
			return _suddenLosses;
		}
		set {
			_suddenLosses = value;
            PlayerPrefs.SetInt("SuddenLosses", (int)_suddenLosses);
		}
	}

	/// <summary>
	/// Fraction of the next map's threshold already reached, or -1 once map 3 is unlocked. At map 0
	/// with Rank 200 this is 200 / 400 = 0.5.
	/// </summary>
	public static float NextMapProgress {
		get {
			if (UnlockedMapId < 3) return GetMapProgress(UnlockedMapId + 1u);
			return -1;
		}
	}

	private static byte _unlockedMapId = 0;
    /// <summary>
    /// Picks the highest map whose threshold the rank has reached. A rank of 900 is not below 900
    /// but is below 1500, so it returns 2. Needs InitMapsInfo.
    /// </summary>
    public static byte CalculateUnlockedMapId (uint rank)
	{
        if (rank < mapsThresholds[1]) return 0;
        if (rank < mapsThresholds[2]) return 1;
        if (rank < mapsThresholds[3]) return 2;
        return 3;
	}

    /// <summary>
    /// Unlike the other properties, the getter reloads from PlayerPrefs on every read, so the
    /// private field only holds the last value seen. Each per-map switch above therefore does one
    /// PlayerPrefs lookup.
    /// </summary>
    public static byte UnlockedMapId {
        get {
			_unlockedMapId = (byte)PlayerPrefs.GetInt("UnlockedMapId", 0);
            return _unlockedMapId;
		}
		set {
			_unlockedMapId = value;
            PlayerPrefs.SetInt("UnlockedMapId", (int)_unlockedMapId);
		}
	}

    /// <summary>
    /// Divides Rank by the given map's threshold. NextMapProgress only passes ids 1 to 3, and ids
    /// above 3 log and give 0.
    /// </summary>
    public static float GetMapProgress (uint mapId)
    {
        if (mapId > 3) {
            Debug.Log("Wrong map id");
            return 0;
        }
        return (float)Rank / mapsThresholds[mapId];
    }

	public static uint[] mapsThresholds;

	private static string _password = String.Empty;
	public static string Password {
		get {
			if (_password == String.Empty) _password = PlayerPrefs.GetString("PlayerPassword", "1234");
			return _password;
		}
		set {
			_password = value;
            PlayerPrefs.SetString("PlayerPassword", _password);
		}
	}

	public static int OverAllPlayTime {
		get {
			// The stored total plus this session so far; UpdateOverAllPlayTime stores it at quit.
			int overAllPlayTime = (int)Time.time + PlayerPrefs.GetInt("OverAllPlayTime", 0);
			return overAllPlayTime;
		}
	}

    /// <summary>
    /// Stored as text, defaulting to "0" when unset.
    /// </summary>
    public static string FacebookID {
        get {
            return PlayerPrefs.GetString("FacebookID", "0");
        }
        set {
            PlayerPrefs.SetString("FacebookID", value.ToString());
        }
    }

    /// <summary>
    /// Any saved nonzero int reads as true.
    /// </summary>
    public static bool IsFacebookEnabled {
        get {
            return !(PlayerPrefs.GetInt("IsFacebookEnabled", 0) == 0);
        }
        set {
            PlayerPrefs.SetInt("IsFacebookEnabled", value ? 1 : 0);
        }
    }


    /// <summary>
    /// Defaults to 1, so vibrations count as on until set to false.
    /// </summary>
    public static bool AreVibrationsOn {
        get {

            return !(PlayerPrefs.GetInt("Vibrations", 1) == 0);
        }
        set {
            PlayerPrefs.SetInt("Vibrations", value ? 1 : 0);
        }
    }

    /// <summary>
    /// -1 marks the cache as not loaded, and any negative value set later also triggers a reload on
    /// the next read. When nothing is saved, the defaults are 0.35 and 0.18.
    /// </summary>
    private static float _soundsVolume = -1;
    public static float SoundsVolume {
        get {
            if (_soundsVolume < 0) _soundsVolume = PlayerPrefs.GetFloat("SoundsVolume", 0.35f);
            return _soundsVolume;
        }
        set {
            _soundsVolume = value;
            PlayerPrefs.SetFloat("SoundsVolume", _soundsVolume);
        }
    }

    private static float _musicVolume = -1;
    public static float MusicVolume {
        get {
            if (_musicVolume < 0) _musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.18f);
            return _musicVolume;
        }
        set {
            _musicVolume = value;
            PlayerPrefs.SetFloat("MusicVolume", _musicVolume);
        }
    }

	/// <summary>
	/// Adds Time.time, the seconds since the player started, to the saved total and stores the sum.
	/// OverAllPlayTime computes the same sum without saving it.
	/// </summary>
	public static void UpdateOverAllPlayTime ()
	{
		int overAllPlayTime = (int)Time.time + PlayerPrefs.GetInt("OverAllPlayTime", 0);
		PlayerPrefs.SetInt("OverAllPlayTime", overAllPlayTime);
	}

    /// <summary>
    /// Only the key's presence matters; the stored 0 carries no meaning. Setting false deletes the
    /// key.
    /// </summary>
    public static bool IsRegistered {
		get {
			return PlayerPrefs.HasKey("Registered");
		}
		set {
			if (value == true) 
            {
                PlayerPrefs.SetInt("Registered", 0);
            } else if (PlayerPrefs.HasKey("Registered")) {
                PlayerPrefs.DeleteKey("Registered");
            }
		}
	}

    public static bool isLoggedIn;

    /// <summary>
    /// Reads the CommunicationScript singleton, which must exist. This is a different flag from the
    /// static isLoggedIn field above.
    /// </summary>
    public static bool IsConnectedToTCP {
        get {
            return CommunicationScript.instance.isLoggedIn;
        }
    }

    /// <summary>
    /// Until the first RefreshServerUnixTime call, the offset is unused.
    /// </summary>
    private static bool isServerOffsetReady = false;
    private static long serverOffset = 0;
    /// <summary>
    /// Adds the saved offset to the local Unix reading. If the server reported 1000 while the local
    /// value was 990, 10 is added to every later local reading.
    /// </summary>
    public static long ServerUnixTime {
        get {
            if (!isServerOffsetReady) return ToUnixTimeUTC(DateTime.UtcNow); // fake time if we do not have server data yet
            return ToUnixTime(DateTime.Now) + serverOffset;
        }
    }

    /// <summary>
    /// Stores server time minus the current local Unix time. Each call overwrites the previous
    /// offset.
    /// </summary>
    public static void RefreshServerUnixTime (long currentServerUnixTime) {
        serverOffset = currentServerUnixTime - ToUnixTime(DateTime.Now);
        if (!isServerOffsetReady) isServerOffsetReady = true;
    }
    
	/// <summary>
	/// A cached 0 means not loaded, as with the other counters.
	/// </summary>
	private static uint _gatheredChestCrates = 0;
	public static uint GatheredChestCrates {
		get {
			if (_gatheredChestCrates == 0) _gatheredChestCrates = (uint)PlayerPrefs.GetInt("GatheredChestCrates", 0);
			return _gatheredChestCrates;
		}
		set {
			_gatheredChestCrates = value;
            PlayerPrefs.SetInt("GatheredChestCrates", (int)_gatheredChestCrates);
		}
	}

	/// <summary>
	/// Stored as a decimal string parsed with long.Parse, so the full 64-bit value survives where
	/// PlayerPrefs' 32-bit int storage would not. A cached 0 means not loaded.
	/// </summary>
	private static long _unlockCratesChestEpoch = 0;
	public static long UnlockCratesChestEpoch  {
		get {
			if (_unlockCratesChestEpoch == 0) _unlockCratesChestEpoch = Int64.Parse(PlayerPrefs.GetString("UnlockCratesChestDateTime", "0"));
			return _unlockCratesChestEpoch;
		}
		set {
			_unlockCratesChestEpoch = value;
            PlayerPrefs.SetString("UnlockCratesChestDateTime", _unlockCratesChestEpoch.ToString());
		}
	}

	/// <summary>
	/// Seconds from now until the saved deadline. It turns zero or negative once the deadline
	/// passes.
	/// </summary>
	public static long RemainingTimeUntillNextCratesChestCycle {
		get {
			long now = ToUnixTime(DateTime.Now);
			long result = PlayerData.UnlockCratesChestEpoch - now;
			return result;
		}
	}

    /// <summary>
    /// Target for each unlocked map. Ids beyond 3 default to the map 0 value.
    /// </summary>
    public static int CratesChestTargetAmount
    {
        get
        {
            switch (UnlockedMapId)
            {
                case 0:
                    return 20;
                case 1:
                    return 22;
                case 2:
                    return 24;
                case 3:
                    return 26;
                default:
                    return 20;
            }
        }
    }

    /// <summary>
    /// Timer length in seconds that ResetCratesChestTimer adds to the current time; 28800 seconds
    /// is eight hours.
    /// </summary>
    public static float CratesChestTimerAmount = 28800;


    /// <summary>
    /// Sets the deadline to now plus CratesChestTimerAmount, converted with ToUnixTime.
    /// RemainingTimeUntillNextCratesChestCycle uses the same local-clock variant, so the two
    /// readings compare directly.
    /// </summary>
    public static void ResetCratesChestTimer ()
	{
		DateTime change = DateTime.Now.AddSeconds(CratesChestTimerAmount);
		PlayerData.UnlockCratesChestEpoch =  PlayerData.ToUnixTime(change);
	}

    /// <summary>
    /// Unknown ids, including negative ones, return the map 0 amount.
    /// </summary>
    public static int GetMapRewardAmount (int mapId)
    {
        switch (mapId) {
	    case 0:
			return 650;
		case 1:
			return 1000;
		case 2:
			return 1500;
		case 3:
			return 2500;
		}
		return 650;
    }

    /// <summary>
    /// -1 is the not-loaded marker. A missing key gives 0, the first drone.
    /// </summary>
    private static int _selectedDroneIndex = -1;
	public static int SelectedDroneIndex {
		get {
			if (_selectedDroneIndex == -1) _selectedDroneIndex = PlayerPrefs.GetInt("SelectedDroneIndex", 0);
			return _selectedDroneIndex;
		}
		set {
			_selectedDroneIndex = value;
			PlayerPrefs.SetInt("SelectedDroneIndex", _selectedDroneIndex);
		}
	}

	/// <summary>
	/// Null when drone data has not been loaded. The index is not range-checked against allDrones,
	/// so it must point inside the array.
	/// </summary>
	public static Drone SelectedDrone {
		get {
			if (DroneData.allDrones == null || SelectedDroneIndex == -1) return null;
			return DroneData.allDrones[SelectedDroneIndex];
		}
	}

	/// <summary>
	/// True for screens closer to square: 1536 by 2048 gives 0.75 and true, while 1080 by 1920
	/// gives 0.5625 and false.
	/// </summary>
	public static bool iPadRatio {
		get {
			return (float)Screen.height / (float)Screen.width > 0.68f;
		}
	}

	/// <summary>
	/// Resets the name and numeric opponent fields only. OpponentDroneProfile and cachedAIs keep
	/// their contents.
	/// </summary>
	public static void ClearOpponentData ()
	{
		OpponentName = String.Empty;
		OpponentRank = 0;
		OpponentWins = 0;
		OpponentLosses = 0;
		OpponentDailyRank = 0;
        OpponentId = 0;
	}
	#endregion

    #region Manage Rank-Points and achievements
    
    /// <summary>
    /// Clamps the balance at 0. For spending, it adds the full requested amount to achievement 7
    /// even when the balance was smaller: with 50 points and value -80, Points becomes 0 and
    /// progress grows by 80. Needs InitAchievements before any negative call.
    /// </summary>
    public static void IncrementPoints (int value) 
	{
		int pointsValue = (int)PlayerData.Points;
		pointsValue += value;
		if (pointsValue < 0) pointsValue = 0;
		PlayerData.Points = (uint)(pointsValue);

        if (value < 0) IncrementAchievement(7, Mathf.Abs(value));
	}

    public static void IncrementSuddenWins (int value)
    {
        int suddenWinsValue = (int)SuddenWins;
        suddenWinsValue += value;
        SuddenWins = (uint)suddenWinsValue;
    }

    public static void IncrementSuddenLosses(int value)
    {
        int suddenLossesValue = (int)SuddenLosses;
        suddenLossesValue += value;
        SuddenLosses = (uint)suddenLossesValue;
    }

    /// <summary>
    /// Only raises the saved best; it never lowers it.
    /// </summary>
    private static void UpdateHighestRank ()
    {
        if (HighestRank < Rank) {
            HighestRank = Rank;
        }
    }

	/// <summary>
	/// Clamps at zero, then unlocks maps only upwards, so losing rank never lowers UnlockedMapId.
	/// For example, rank 390 plus 15 gives 405; CalculateUnlockedMapId returns 1, which is above
	/// the saved 0, so both new-content flags are set, the map becomes 1 and achievement 1 gains 1.
	/// A jump across two maps still adds only 1. Needs InitStaticData first.
	/// </summary>
	public static void IncrementRank (int value) 
	{
		int rankValue = (int)PlayerData.Rank;
        rankValue += value;
        if (rankValue < 0) rankValue = 0;
        Rank = (uint)rankValue;

        if (UnlockedMapId < CalculateUnlockedMapId(Rank)) {
            Debug.Log("New map unlocked");
            HasUnlockedNewMap = true;
            HasUnlockedNewDrones = true;
            UnlockedMapId = CalculateUnlockedMapId(Rank);
            IncrementAchievement(1, 1);
            DroneData.SetNewDronesNotification(UnlockedMapId);
        }
        UpdateHighestRank();
	}

	/// <summary>
	/// Same clamp at zero as IncrementRank, without map unlocking or the highest-rank update.
	/// </summary>
	public static void IncrementDailyRank (int value) 
	{
		int rankValue = (int)PlayerData.DailyRank;
		rankValue += value;
        if (rankValue < 0) rankValue = 0;
        DailyRank = (uint)(rankValue);
	}

	/// <summary>
	/// Opponent counterparts clamp at zero and change only the static fields.
	/// </summary>
	public static void IncrementOpponentRank (int value) 
	{
		int rankValue = (int)PlayerData.OpponentRank;
		rankValue += value;
        if (rankValue < 0) rankValue = 0;
        OpponentRank = (uint)(rankValue);
	}

	public static void IncrementOpponentDailyRank (int value) 
	{
		int opponentDailyRank = (int)PlayerData.OpponentDailyRank;
		opponentDailyRank += value;
        if (opponentDailyRank < 0) opponentDailyRank = 0;
        OpponentDailyRank = (uint)(opponentDailyRank);
	}
    #endregion

    #region Manage Currency
    /// <summary>
    /// The currency helpers convert to int so a negative value can be clamped at 0 before it is
    /// cast back to uint.
    /// </summary>
    public static void IncrementBolts (int value)
    {
        int boltsValue = (int)Bolts;
		boltsValue += value;
        if (boltsValue < 0) boltsValue = 0;
        Bolts = (uint)(boltsValue);
    }

    public static void IncrementNuts(int value)
    {
        int nutsValue = (int)Nuts;
		nutsValue += value;
        if (nutsValue < 0) nutsValue = 0;
        Nuts = (uint)(nutsValue);
    }

    public static void IncrementPropellers(int value)
    {
        int propellersValue = (int)Propellers;
		propellersValue += value;
        if (propellersValue < 0) propellersValue = 0;
        Propellers = (uint)(propellersValue);
    }

    /// <summary>
    /// Checks every component before deducting anything, so a short balance in one currency never
    /// leaves the others already reduced. Batteries come out of Points, so spending here also
    /// counts toward achievement 7.
    /// </summary>
    public static void SubstractPriceFromPlayer (Price price)
    {
        if (!CanBuyItemWithPrice(price)) {
            Debug.Log("Unable to buy item with price : " + price.ToString());
            return;
        }
        if (price.batteries != 0) IncrementPoints(-(int)price.batteries);
        if (price.propellers != 0) IncrementPropellers(-(int)price.propellers);
        if (price.bolts != 0) IncrementBolts(-(int)price.bolts);
        if (price.nuts != 0) IncrementNuts(-(int)price.nuts);
    }

    /// <summary>
    /// Every nonzero component must be covered, and zero components are ignored. A price of 10
    /// bolts and 0 nuts with only 5 bolts owned returns false.
    /// </summary>
    public static bool CanBuyItemWithPrice(Price price) {
        bool result = true;
        if (price.batteries != 0 && Points < price.batteries) result = false;
        if (price.propellers != 0 && Propellers < price.propellers) result = false;
        if (price.bolts != 0 && Bolts < price.bolts) result = false;
        if (price.nuts != 0 && Nuts < price.nuts) result = false;
        return result;
    }

    #endregion

    #region Flags

    /// <summary>
    /// IncrementRank raises this when a new map unlocks. It is stored as 1 or 0.
    /// </summary>
    public static bool HasUnlockedNewMap
    {
        get {
            return PlayerPrefs.GetInt("NewMap", 0) > 0;
        }
        set {
            if (value) PlayerPrefs.SetInt("NewMap", 1);
            else PlayerPrefs.SetInt("NewMap", 0);
        }
    }

    public static bool HasUnlockedNewDrones {
        get {
            return PlayerPrefs.GetInt("NewDrones", 0) > 0;
        }
        set {
            if (value) PlayerPrefs.SetInt("NewDrones", 1);
            else PlayerPrefs.SetInt("NewDrones", 0);
        }
    }

    /// <summary>
    /// These hand flags default to true: a missing key means show, setting false writes the key,
    /// and setting true deletes it again.
    /// </summary>
    public static bool ShowMultiplayerHand {
        get {
            return !PlayerPrefs.HasKey("MultiplayerHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("MultiplayerHand", 0);
            else if (PlayerPrefs.HasKey("MultiplayerHand")) PlayerPrefs.DeleteKey("MultiplayerHand");
        }
    }

    public static bool ShowCustomization {
        get {
            return !PlayerPrefs.HasKey("ShowCustomization");
        }
        set {
            if (!value) PlayerPrefs.SetInt("ShowCustomization", 0);
            else if (PlayerPrefs.HasKey("ShowCustomization")) PlayerPrefs.DeleteKey("ShowCustomization");
        }
    }

    public static bool IsStunHandActive {
        get {
            return !PlayerPrefs.HasKey("StunHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("StunHand", 0);
            else if (PlayerPrefs.HasKey("StunHand")) PlayerPrefs.DeleteKey("StunHand");
        }
    }

    public static bool IsPortalHandActive {
        get {
            return !PlayerPrefs.HasKey("PortalHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("PortalHand", 0);
            else if (PlayerPrefs.HasKey("PortalHand")) PlayerPrefs.DeleteKey("PortalHand");
        }
    }

    public static bool IsMapPortalHandActive {
        get {
            return !PlayerPrefs.HasKey("MapPortalHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("MapPortalHand", 0);
            else if (PlayerPrefs.HasKey("MapPortalHand")) PlayerPrefs.DeleteKey("MapPortalHand");
        }
    }

    public static bool IsEnemyMapPortalHandActive {
        get {
            return !PlayerPrefs.HasKey("EnemyMapPortalHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("EnemyMapPortalHand", 0);
            else if (PlayerPrefs.HasKey("EnemyMapPortalHand")) PlayerPrefs.DeleteKey("EnemyMapPortalHand");
        }
    }

    public static bool IsRocketHandActive {
        get {
            return !PlayerPrefs.HasKey("RocketHand");
        }
        set {
            if (!value) PlayerPrefs.SetInt("RocketHand", 0);
            else if (PlayerPrefs.HasKey("RocketHand")) PlayerPrefs.DeleteKey("RocketHand");
        }
    }

    /// <summary>
    /// Uses a counter rather than key presence: the flag stays active while fewer than six rockets
    /// are recorded. Setting true resets the counter to 0, and setting false jumps it to 6.
    /// </summary>
    public static bool IsRocketNeutralizeHandActive {
        get {
            return PlayerPrefs.GetInt("RocketNeutralize", 0) < 6;
        }
        set {
            if (value) PlayerPrefs.SetInt("RocketNeutralize", 0);
            else PlayerPrefs.SetInt("RocketNeutralize", 6);
        }
    }

    /// <summary>
    /// Each call adds one. After six calls starting from 0, IsRocketNeutralizeHandActive turns
    /// false.
    /// </summary>
    public static void IncrementFiredOpponentRockets ()
    {
        int value = PlayerPrefs.GetInt("RocketNeutralize", 0) + 1;
        PlayerPrefs.SetInt("RocketNeutralize", value);
    }

    /// <summary>
    /// True only after more than four launches and while the saved value is 0. The setter stores
    /// the inverse, so setting false hides it until it is set true again.
    /// </summary>
    public static bool ShowFacebookFeature {
        get {
            return LaunchCount > 4 && PlayerPrefs.GetInt("ShowFacebook", 0) == 0;
        }
        set {
            PlayerPrefs.SetInt("ShowFacebook", value ? 0 : 1);
        }
    }

    /// <summary>
    /// True only for launch counts 0, 1 and 2.
    /// </summary>
    public static bool ShowMenuNames {
        get {
            return LaunchCount < 3;
        }
    }

    #endregion

    #region Static initialisations

    public static int RocketDamage = 6;

    public static bool isInitialized = false;
    /// <summary>
    /// isInitialized makes repeat calls return at once. InitPowerUps also creates rnd, which the
    /// prize and random-string helpers need. InitMapsInfo supplies the thresholds that map
    /// unlocking reads.
    /// </summary>
    public static void InitStaticData ()
    {
        if (isInitialized) return;
        InitPowerUps();
		DroneData.InitDroneData();
		InitAchievements();
		InitMapsInfo();
        InitShopProperties();
        isInitialized = true;
    }

    public static int[] toolboxesPrices;
    public static BatteryPack[] batteryPacks;

    /// <summary>
    /// Named references into AllPowerUps. The list, not these fields, decides each power-up's
    /// index.
    /// </summary>
    public static PowerUp HealthPowerUp;
    public static PowerUp CamouflagePowerUp;
    public static PowerUp StunPowerUp;
    public static PowerUp MagnetPowerUp;
    public static PowerUp RadarPowerUP;
    public static PowerUp PortalJumpPowerUp;
    public static PowerUp OverclockPowerUp;
    public static PowerUp BombPowerUp;
    public static PowerUp ForceFieldPowerUp;
    public static PowerUp RocketPowerUp;
    public static PowerUp SlowDownPowerUp;
    public static PowerUp RepairDronesPowerUp;
    public static PowerUp EnemyTeleportPowerUp;
    public static PowerUp ReverseControlPowerUp;
    public static PowerUp DamageDronesPowerUp;
    public static PowerUp MachineGunPowerUp;

    /// <summary>
    /// Returns at once while AllPowerUps is filled, so calling it again adds no duplicates.
    /// </summary>
    public static void InitPowerUps ()
    {
        if (AllPowerUps.Count > 0) return;
        // The saved format holds one level per power-up, joined by underscores, in AllPowerUps
        // order.
        string powerUpsString = PlayerPrefs.GetString("PowerUps", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        string[] powerUpsStringArray = powerUpsString.Split('_');
        // Fewer than 16 entries get padded with zeros. The loop below ignores any extra entries.
        if (powerUpsStringArray.Length < 16) {
            Debug.Log("power ups string is not ok! Fixing...");
            powerUpsStringArray = FixOldVersionPowerUps(powerUpsStringArray.Length);
        }
        Debug.Log("Set power ups");

        // The creation order here has no effect; only the Add order below ties each object to an
        // index.
        BombPowerUp = new PowerUp();
        BombPowerUp.name = "Bomb";
        BombPowerUp.requiredMap = 1;
        BombPowerUp.SetLevelPrices(800, 2000, 6600, 19800, 39600);

        CamouflagePowerUp = new PowerUp();
        CamouflagePowerUp.name = "Camouflage";
        CamouflagePowerUp.requiredMap = 0;
        CamouflagePowerUp.SetLevelPrices(900, 2300, 7600, 22800, 45600);

        DamageDronesPowerUp = new PowerUp();
        DamageDronesPowerUp.name = "Damage Drones";
        DamageDronesPowerUp.requiredMap = 1;
        DamageDronesPowerUp.SetLevelPrices(900, 2300, 7600, 22800, 45600);

        EnemyTeleportPowerUp = new PowerUp();
        EnemyTeleportPowerUp.name = "Enemy Teleporter";
        EnemyTeleportPowerUp.requiredMap = 3;
        EnemyTeleportPowerUp.SetLevelPrices(900, 2300, 7600, 22800, 45600);

        ForceFieldPowerUp = new PowerUp();
        ForceFieldPowerUp.name = "Force Field";
        ForceFieldPowerUp.requiredMap = 3;
        ForceFieldPowerUp.SetLevelPrices(800, 2000, 6600, 19800, 39600);

        HealthPowerUp = new PowerUp();
        HealthPowerUp.name = "Double Health";
        HealthPowerUp.requiredMap = 0;
        HealthPowerUp.SetLevelPrices(600, 1500, 5000, 15000, 30000);

        MachineGunPowerUp = new PowerUp();
        MachineGunPowerUp.name = "Machine Gun";
        MachineGunPowerUp.requiredMap = 3;
        MachineGunPowerUp.SetLevelPrices(1000, 2500, 8300, 24900, 49800);

        MagnetPowerUp = new PowerUp();
        MagnetPowerUp.name = "Magnet";
        MagnetPowerUp.requiredMap = 1;
        MagnetPowerUp.SetLevelPrices(700, 1800, 6000, 18000, 36000);

        OverclockPowerUp = new PowerUp();
        OverclockPowerUp.name = "Overclock";
        OverclockPowerUp.requiredMap = 2;
        OverclockPowerUp.SetLevelPrices(600, 1500, 5000, 15000, 30000);

        PortalJumpPowerUp = new PowerUp();
        PortalJumpPowerUp.name = "Portal Jump";
        PortalJumpPowerUp.requiredMap = 2;
        PortalJumpPowerUp.SetLevelPrices(1000, 2500, 8300, 24900, 49800);

        RadarPowerUP = new PowerUp();
        RadarPowerUP.name = "Radar";
        RadarPowerUP.requiredMap = 0;
        RadarPowerUP.SetLevelPrices(1000, 2500, 8300, 24900, 49800);

        RepairDronesPowerUp = new PowerUp();
        RepairDronesPowerUp.name = "Repair Drones";
        RepairDronesPowerUp.requiredMap = 2;
        RepairDronesPowerUp.SetLevelPrices(600, 1500, 5000, 15000, 30000);

        ReverseControlPowerUp = new PowerUp();
        ReverseControlPowerUp.name = "Reverse Control";
        ReverseControlPowerUp.requiredMap = 1;
        ReverseControlPowerUp.SetLevelPrices(900, 2300, 7600, 22800, 45600);

        RocketPowerUp = new PowerUp();
        RocketPowerUp.name = "Rocket";
        RocketPowerUp.requiredMap = 0;
        RocketPowerUp.SetLevelPrices(1000, 2500, 8300, 24900, 49800);

        SlowDownPowerUp = new PowerUp();
        SlowDownPowerUp.name = "Slow Down";
        SlowDownPowerUp.requiredMap = 3;
        SlowDownPowerUp.SetLevelPrices(700, 1800, 6000, 18000, 36000);

        StunPowerUp = new PowerUp();
        StunPowerUp.name = "Stun";
        StunPowerUp.requiredMap = 0;
        StunPowerUp.SetLevelPrices(1000, 2500, 8300, 24900, 49800);

        // Each list position is cast to PowerUpType and used to pick its saved level, so
        // reordering these calls swaps types and levels between power-ups.
        AllPowerUps.Add(HealthPowerUp); 
        AllPowerUps.Add(CamouflagePowerUp); 
        AllPowerUps.Add(StunPowerUp); 
        AllPowerUps.Add(MagnetPowerUp);
        AllPowerUps.Add(RadarPowerUP); 
        AllPowerUps.Add(PortalJumpPowerUp); 
        AllPowerUps.Add(OverclockPowerUp); 
        AllPowerUps.Add(BombPowerUp);
        AllPowerUps.Add(ForceFieldPowerUp); 
        AllPowerUps.Add(RocketPowerUp); 
        AllPowerUps.Add(SlowDownPowerUp); 
        AllPowerUps.Add(RepairDronesPowerUp);
        AllPowerUps.Add(EnemyTeleportPowerUp);
        AllPowerUps.Add(ReverseControlPowerUp);
        AllPowerUps.Add(DamageDronesPowerUp);
        AllPowerUps.Add(MachineGunPowerUp);

        for (int i = 0, length = AllPowerUps.Count; i < length; i++) {
            // byte.Parse throws on an entry that is not a number from 0 to 255.
            AllPowerUps[i].InitPowerUp((PowerUpType)i, byte.Parse(powerUpsStringArray[i]));
        }

        // rnd is created only here.
        rnd = new System.Random();
    }

    /// <summary>
    /// Fixes the length of the power ups, in case user played the old version and now his power ups string is not 16 length any more.
    /// </summary>
    /// <returns>The power ups string in array of string format.</returns>
    private static string[] FixOldVersionPowerUps (int currentLength)
    {
        // Appends one "_0" per missing entry. A saved "2_1_0" has 3 entries, so 13 are added to
        // reach 16, and the padded string is saved back.
        string currentPwrUpsString = PlayerPrefs.GetString("PowerUps", "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        StringBuilder newPwrUpsString = new StringBuilder(currentPwrUpsString);
        for (int index = currentLength; index < 16; index++) {
            newPwrUpsString.Append("_0");
        }
        currentPwrUpsString = newPwrUpsString.ToString();
        PlayerPrefs.SetString("PowerUps", currentPwrUpsString);
        return currentPwrUpsString.Split('_');
    }

    /// <summary>
    /// Reads 16 levels from data starting at startIndex, so data must hold at least startIndex + 16
    /// entries; with startIndex 3, entries 3 to 18 are read. The levels are applied in AllPowerUps
    /// order and saved in the format InitPowerUps parses.
    /// </summary>
    public static void UpdatePowerUps (string[] data, int startIndex)
    {
        int max = startIndex + 16;
        for (int i = startIndex; i < max; i++) {
            PowerUp powerUp = AllPowerUps[i - startIndex];
            powerUp.currentLevel = byte.Parse(data[i]);
            powerUp.ResetCurrentValue();
        }
        PlayerPrefs.SetString("PowerUps", PowerUpsString);
    }

    /// <summary>
    /// Joins levels in list order: levels 1, 0 and 2 become "1_0_2".
    /// </summary>
    public static string PowerUpsString {
        get {
            StringBuilder powerUpsStringBuilder = new StringBuilder();
            for (int i = 0, length = AllPowerUps.Count; i < length; i++) {
                if (i == 0)
                    powerUpsStringBuilder.Append(AllPowerUps[i].currentLevel);
                else
                    powerUpsStringBuilder.Append("_" + AllPowerUps[i].currentLevel);
            }
            return powerUpsStringBuilder.ToString();
        }
    }

    /// <summary>
    /// Clears both match lists in PowerUpsManager but refills only the player's list. The returned
    /// type-to-level map covers the same active power-ups.
    /// </summary>
    public static Dictionary<byte, byte> GetSetMyActivatedPowerUps ()
    {
        PowerUpsManager.instance.myActivatedPowerUps.Clear();
        PowerUpsManager.instance.opponentActivatedPowerUps.Clear();

        Dictionary<byte, byte> activatedPowerUps = new Dictionary<byte, byte>();

        for (int i = 0, length = AllPowerUps.Count; i < length; i++) {
            PowerUp powerUp = AllPowerUps[i];
            if (powerUp.isActive) {
                activatedPowerUps.Add((byte)powerUp.type, powerUp.currentLevel);
                PowerUpsManager.instance.myActivatedPowerUps.Add(powerUp);
            }
        }
        return activatedPowerUps;
    }

    /// <summary>
    /// Picks two distinct indices from 0 to 15 and gives each a level one above the player's own,
    /// capped at 3: level 1 becomes 2, and level 3 stays 3. Keys are list indices, which equal the
    /// type values.
    /// </summary>
    public static Dictionary<byte, byte> GetRandomPowerUps ()
    {
        Dictionary<byte, byte> powerUps = new Dictionary<byte, byte>();
        int[] randoms = GetTwoRandoms(0, 15);
        for (int i = 0; i < 2; i++) {
            int index = randoms[i];
            PowerUp powerUp = AllPowerUps[index];
            powerUps.Add((byte)index, (byte)Mathf.Clamp(powerUp.currentLevel + 1, 0, 3));
        }
        return powerUps;
    }

    /// <summary>
    /// Without excludes it picks straight from the list; otherwise it first builds a filtered copy.
    /// The lists must have been filled by SetMyActivePowerUps or SetAIActivePowerUps. An empty
    /// candidate list makes the index 0 lookup throw, so at least one candidate must remain.
    /// </summary>
    public static PowerUp GetOneRandomPowerUp (List<PowerUpType> excludes = null, bool myPowerUps = true)
    {
        if (excludes == null) {
            if (myPowerUps) return ActivePowerUps[rnd.Next(0, ActivePowerUps.Count)];
            return AIActivePowerUps[rnd.Next(0, AIActivePowerUps.Count)];
        }
        if (myPowerUps) {
            List<PowerUp> availablePowerUps = new List<PowerUp>();
            for (int i = 0, length = ActivePowerUps.Count; i < length; i++) {
                if (excludes.Contains(ActivePowerUps[i].type)) continue;
                availablePowerUps.Add(ActivePowerUps[i]);
            }
            return availablePowerUps[rnd.Next(0, availablePowerUps.Count)];
        } else {
            List<PowerUp> availablePowerUps = new List<PowerUp>();
            for (int i = 0, length = AIActivePowerUps.Count; i < length; i++) {
                if (excludes.Contains(AIActivePowerUps[i].type)) continue;
                availablePowerUps.Add(AIActivePowerUps[i]);
            }
            return availablePowerUps[rnd.Next(0, availablePowerUps.Count)];
        }

    }

    /// <summary>
    /// Returns two distinct values from the inclusive range min to max, which needs max &gt; min.
    /// UnityEngine.Random.Range's int overload excludes its upper bound, so for 0 and 15 the first
    /// index spans 0 to 15 and the second spans 0 to 14 of what remains.
    /// </summary>
    public static int[] GetTwoRandoms (int min, int max)
    {
        int[] result = new int[2];
        List<int> allAvailable = new List<int>();
        for (int i = min; i <= max; i++) {
            allAvailable.Add(i);
        }
        int index = UnityEngine.Random.Range(0, max - min + 1);
        result[0] = allAvailable[index];
        allAvailable.RemoveAt(index);
        result[1] = allAvailable[UnityEngine.Random.Range(0, max - min)];
        return result;
    }

    /// <summary>
    /// Draws distinct values by removing each pick, so numberOfRandoms must not exceed max - min +
    /// 1. For 0 to 4 with 3 picks, the choice spans 5, then 4, then 3 positions. A zero count or a
    /// range with max not above min logs and returns null.
    /// </summary>
    public static byte[] GetRandoms(byte min, byte max, byte numberOfRandoms)
    {
        if (numberOfRandoms == 0 || max <= min) {
            Debug.Log("GetRandoms input is wrong");
            return null;
        }
        byte[] result = new byte[numberOfRandoms];
        List<byte> allAvailable = new List<byte>();
        for (byte i = min; i <= max; i++) {
            allAvailable.Add(i);
        }

        for (int i = 0; i < numberOfRandoms; i++) {
            int index = UnityEngine.Random.Range(0, max - min - i + 1);
            result[i] = allAvailable[index];
            allAvailable.RemoveAt(index);
        }

        return result;
    }

    /// <summary>
    /// ref lets a null list be created in place. Slots equal to byte.MaxValue are skipped; every
    /// other slot indexes AllPowerUps. The player's list shares AllPowerUps' objects, so level
    /// changes show through, while the AI gets new PowerUp objects one level higher, capped at 3.
    /// </summary>
    private static void SetActivePowerUps (ref List<PowerUp> allowedPowerUps, Drone droneProfile, bool isAI = false)
    {
        if (allowedPowerUps == null) {
            allowedPowerUps = new List<PowerUp>();
        } else {
            allowedPowerUps.Clear();
        }
        for (int i = 0, length = droneProfile.supportedSkills.Length; i < length; i++) {
            if (droneProfile.supportedSkills[i] == byte.MaxValue) continue;
            PowerUp equivalentPowerUp = AllPowerUps[droneProfile.supportedSkills[i]];
            if (isAI) {
                PowerUp PUpgrade = new PowerUp();
                PUpgrade.InitPowerUp(equivalentPowerUp.type, (byte)Mathf.Clamp(equivalentPowerUp.currentLevel + 1, 0, 3));
                allowedPowerUps.Add(PUpgrade);
            } else {
                allowedPowerUps.Add(equivalentPowerUp);
            }
        }
    }

    /// <summary>
    /// Reads SelectedDrone, which is null until drone data has loaded, so that data must be ready
    /// first.
    /// </summary>
    public static void SetMyActivePowerUps()
    {
        SetActivePowerUps(ref ActivePowerUps, SelectedDrone);
    }

    public static void SetAIActivePowerUps(Drone opponentDroneProfile)
    {
        SetActivePowerUps(ref AIActivePowerUps, opponentDroneProfile, true);
    }

    /// <summary>
    /// Clears per-match state on each power-up and keeps the levels.
    /// </summary>
    public static void DeactivateAllPowerUps ()
    {
        for (int i = 0, length = AllPowerUps.Count; i < length; i++) {
            PowerUp powerUp = AllPowerUps[i];
            powerUp.currentValue = 0;
            powerUp.isActive = false;
            powerUp.imgCurrentValue = null;
        }
    }

    public static void ClearAllPowerUpImages ()
    {
        for (int i = 0, length = AllPowerUps.Count; i < length; i++) {
            AllPowerUps[i].imgCurrentValue = null;
        }
    }

    /// <summary>
    /// rnd.Next excludes its upper bound, hence the + 1, so each component lies between 1 and 5.
    /// Needs rnd from InitPowerUps.
    /// </summary>
    public static Price GetFreeVideoAdChestPrize ()
    {
        return new Price() {
            bolts = (uint)rnd.Next(freeAdChestPrizeMin, freeAdchestPrizeMax + 1),
            propellers = (uint)rnd.Next(freeAdChestPrizeMin, freeAdchestPrizeMax + 1),
            nuts = (uint)rnd.Next(freeAdChestPrizeMin, freeAdchestPrizeMax + 1),
            batteries = (uint)rnd.Next(freeAdChestPrizeMin, freeAdchestPrizeMax + 1)
        };
    }

    public static Price GetFreeTimerChestPrize ()
    {
        return new Price() {
            bolts = (uint)rnd.Next(freeTimerChestPrizeMin, freeTimerChestPrizeMax + 1),
            propellers = (uint)rnd.Next(freeTimerChestPrizeMin, freeTimerChestPrizeMax + 1),
            nuts = (uint)rnd.Next(freeTimerChestPrizeMin, freeTimerChestPrizeMax + 1),
            batteries = (uint)rnd.Next(freeTimerChestPrizeBatteriesMin, freeTimerChestPrizeBatteriesMax + 1)
        };
    }

    /// <summary>
    /// Every roll reads the per-map bounds again, and each bound reads UnlockedMapId from
    /// PlayerPrefs.
    /// </summary>
    public static Price GetWinChestPrize ()
    {
        return new Price() {
			bolts = (uint)rnd.Next(WinChestPrizeMin, WinChestPrizeMax + 1),
			propellers = (uint)rnd.Next(WinChestPrizeMin, WinChestPrizeMax + 1),
			nuts = (uint)rnd.Next(WinChestPrizeMin, WinChestPrizeMax + 1),
			batteries = (uint)rnd.Next(WinChestPrizeMin, WinChestPrizeMax + 1) * 10
        };
    }

    /// <summary>
    /// Components other than batteries lie between 70 and 120; batteries lie between 500 and 2000.
    /// </summary>
    public static Price GetDoubleChestPrize ()
    {
        return new Price() {
            bolts = (uint)rnd.Next(doubleChestPrizeMin, doubleChestPrizeMax + 1),
            propellers = (uint)rnd.Next(doubleChestPrizeMin, doubleChestPrizeMax + 1),
            nuts = (uint)rnd.Next(doubleChestPrizeMin, doubleChestPrizeMax + 1),
            batteries = (uint)rnd.Next(doubleChestPrizeBatteriesMin, doubleChestPrizeBatteriesMax + 1)
        };
    }

    /// <summary>
    /// Each index equals its id, which IncrementAchievement relies on. IncrementRank passes id 1
    /// and IncrementPoints passes id 7.
    /// </summary>
    public static Achievement[] allAchievements;
    public static void InitAchievements ()
    {
        allAchievements = new Achievement[8];
        allAchievements[0] = new Achievement()
        {
            id = 0,
            oneStar = 6,
            twoStars = 7,
            threeStars = 8,
            rewardRank = 15,
            rewardBatteries = 6000,
            name = "Dominator",
            description = "Win 8 battles in a row"
        };

        allAchievements[1] = new Achievement()
        {
            id = 1,
            oneStar = 4,
            twoStars = 4,
            threeStars = 4,
            rewardRank = 15,
            rewardBatteries = 6000,
            name = "Reach for the Skies",
            description = "Reach Arena 4"
        };

        allAchievements[2] = new Achievement()
        {
            id = 2,
            oneStar = 4,
            twoStars = 5,
            threeStars = 6,
            rewardRank = 15,
            rewardBatteries = 10000,
            name = "Collectioner",
            description = "Collect 6 drones"
        };

        allAchievements[3] = new Achievement()
        {
            id = 3,
            oneStar = 3,
            twoStars = 2,
            threeStars = 1,
            rewardRank = 10,
            rewardBatteries = 6000,
            name = "Daily Fighter",
            description = "Make it into the top 3 players for the daily leaderboard"
        };

        allAchievements[4] = new Achievement()
        {
            id = 4,
            oneStar = 3,
            twoStars = 4,
            threeStars = 5,
            rewardRank = 15,
            rewardBatteries = 8000,
            name = "Best Friend",
            description = "Invite 5 Facebook Friends"
        };

        allAchievements[5] = new Achievement()
        {
            id = 5,
            oneStar = 4,
            twoStars = 5,
            threeStars = 6,
            rewardRank = 15,
            rewardBatteries = 10000,
            name = "Power Ups Lover",
            description = "Fully upgrade 6 Power Ups"
        };

       allAchievements[6] = new Achievement()
        {
            id = 6,
            oneStar = 80,
            twoStars = 80,
            threeStars = 80,
            rewardRank = 15,
            rewardBatteries = 7000,
            name = "Master",
            description = "Play over 80 battles"
        };

       allAchievements[7] = new Achievement()
        {
            id = 7,
            oneStar = 100000,
            twoStars = 100000,
            threeStars = 100000,
            rewardRank = 15,
            rewardBatteries = 10000,
            name = "Battery Man",
            description = "Spend over 100 000 Batteries"
        };

        // At each initialization, achievement 0 progress from 0 up to one below its first star (6)
        // is reset to 0. Negative values and values of 6 or more stay as they are.
        if (allAchievements[0].Progress < allAchievements[0].oneStar && allAchievements[0].Progress >= 0) {
            allAchievements[0].Progress = 0;
        }
    }

    /// <summary>
    /// Out-of-range ids log and return. Progress stops growing once the achievement is claimed, or
    /// once it is claimable with progress already at threeStars. Needs InitAchievements first.
    /// </summary>
    public static void IncrementAchievement (int id, int toAdd)
    {
        if (id < 0 || id >= allAchievements.Length) {
            Debug.Log("IncrementAchievement");
            return;
        }
        Achievement achievement = allAchievements[id];
        if (achievement.IsClaimed || (achievement.CanBeClaimed && achievement.Progress >= achievement.threeStars)) {
            Debug.Log("IncrementAchievement already done");
            return;
        }
        achievement.Progress += toAdd;
    }

    /// <summary>
    /// Returns false before InitAchievements has run.
    /// </summary>
    public static bool HasUnclaimedAchievements ()
    {
        if (allAchievements == null) return false;
        for (int i = 0, length = allAchievements.Length; i < length; i++) {
            Achievement achievement = allAchievements[i];
            if (achievement.CanBeClaimed) return true;
        }
        return false;
    }

    /// <summary>
    /// The rank needed for each map. Entry 0 is 0, so map 0 is open from the start, and
    /// CalculateUnlockedMapId compares only against entries 1 to 3.
    /// </summary>
    public static void InitMapsInfo ()
    {
        mapsThresholds = new uint[4];
        mapsThresholds[0] = 0;
        mapsThresholds[1] = 400;
        mapsThresholds[2] = 900;
        mapsThresholds[3] = 1500;
    }

    /// <summary>
    /// Any id other than 0, 1 or 2, including negatives, gets the last name.
    /// </summary>
    public static string MapIdToName (int id) 
    {
    	if(id==0){
            return "Snow Kings";
        }else if(id==1){
            return "Full Moon";
        } else if (id == 2) {
            return "Toxic Sunset";
        } else return "Autumn Dream";
    }

    /// <summary>
    /// Writes the four hand keys so those hints stay off. The rocket, multiplayer and customization
    /// flags are left untouched.
    /// </summary>
    public static void DisableTutorialFlags()
    {
        IsStunHandActive = false;
        IsPortalHandActive = false;
        IsMapPortalHandActive = false;
        IsEnemyMapPortalHandActive = false;
    }

	/// <summary>
	/// Rebuilds both arrays on every call. toolboxesPrices holds three entries, the first being 0.
	/// </summary>
	public static void InitShopProperties ()
	{
        toolboxesPrices = new int[3]{
            0, 6000, 12000
        };

        // Six packs, ordered by increasing batteryAmount and priceMoney.
        batteryPacks = new BatteryPack[6];
        batteryPacks[0] = new BatteryPack() {
            batteryAmount = 1800,
            priceMoney = 0.99f,
            productIDUnityIAP = "batterypack_0",
            productIDGooglePlay = "com.dronebattles.pack0",
            productIDApple = "com.ios.dronebattles.pack0"
        };
        batteryPacks[1] = new BatteryPack() {
            batteryAmount = 9200,
            priceMoney = 4.99f,
            productIDUnityIAP = "batterypack_1",
            productIDGooglePlay = "com.dronebattles.pack1",
            productIDApple = "com.ios.dronebattles.pack1"
        };
        batteryPacks[2] = new BatteryPack() {
            batteryAmount = 18800,
            priceMoney = 9.99f,
            productIDUnityIAP = "batterypack_2",
            productIDGooglePlay = "com.dronebattles.pack2",
            productIDApple = "com.ios.dronebattles.pack2"
        };
        batteryPacks[3] = new BatteryPack() {
            batteryAmount = 37600,
            priceMoney = 19.99f,
            productIDUnityIAP = "batterypack_3",
            productIDGooglePlay = "com.dronebattles.pack3",
            productIDApple = "com.ios.dronebattles.pack3"
        };
        batteryPacks[4] = new BatteryPack() {
            batteryAmount = 95000,
            priceMoney = 49.99f,
            productIDUnityIAP = "batterypack_4",
            productIDGooglePlay = "com.dronebattles.pack4",
            productIDApple = "com.ios.dronebattles.pack4"
        };
        batteryPacks[5] = new BatteryPack() {
            batteryAmount = 192000,
            priceMoney = 99.99f,
            productIDUnityIAP = "batterypack_5",
            productIDGooglePlay = "com.dronebattles.pack5",
            productIDApple = "com.ios.dronebattles.pack5"
        };
	}
    #endregion

    /// <summary>
    /// Must run before any cached property is read, because DeleteAll clears the saved keys but not
    /// the static caches here. On a fresh install the stored version is 0, so DeleteAll runs on
    /// empty storage and 1 is saved.
    /// </summary>
    public static void CheckPlayerPrefs()
    {
        if (PlayerPrefs.GetInt("PlayerPrefsVersion", 0) < PlayerData.playerPrefsVersion) {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("PlayerPrefsVersion", PlayerData.playerPrefsVersion);
        }
    }

    /// <summary>
    /// rnd.Next(30) gives a length from 0 to 29, so the result can be empty. Each character is
    /// drawn independently from charset. Needs rnd.
    /// </summary>
    public static string GenerateRandomString()
    {
        string charset = "abcdefghijklmnopqrstuvwyxzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_&^*$#@!()";
        int length = rnd.Next(30);
        char[] chars = new char[length];
        for (int i = 0; i < length; i++) {
            chars[i] = charset[rnd.Next(charset.Length)];
        }
        return new string(chars);
    }

    /// <summary>
    /// InitPowerUps fills this list. Each entry's index equals its PowerUpType value and its
    /// position in the saved string.
    /// </summary>
    public static List<PowerUp> AllPowerUps = new List<PowerUp>();
    /// <summary>
    /// Both lists stay null until SetMyActivePowerUps or SetAIActivePowerUps runs.
    /// </summary>
    public static List<PowerUp> ActivePowerUps;
    public static List<PowerUp> AIActivePowerUps;
    /// <summary>
    /// Null until InitPowerUps creates it.
    /// </summary>
    private static System.Random rnd;
}
