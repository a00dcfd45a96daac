/*
 * Keeps one achievement's three star thresholds, its rank and battery rewards, and its progress.
 * Progress is saved in PlayerPrefs under a key built from id and loaded lazily on first read.
 * Claiming overwrites progress with -2, and both the claim state and the star count read that
 * stored value.
 */
using System;
using UnityEngine;

public class Achievement
{
	public int id;

	public int oneStar;

	public int twoStars;

	public int threeStars;

	public string name;

	public string description;

	public int rewardRank;

	public int rewardBatteries;

	/// <summary>
	/// -1 means not loaded yet: the first Progress read fetches the saved value (default 0) and
	/// caches it.
	/// </summary>
	private int _progress = -1;

	public int Progress
	{
		get
		{
			if (_progress == -1)
			{
				_progress = PlayerPrefs.GetInt(string.Format("Achievement_{0}", id), 0);
			}
			return _progress;
		}
		set
		{
			_progress = value;
			PlayerPrefs.SetInt(string.Format("Achievement_{0}", id), _progress);
		}
	}

	public bool CanBeClaimed
	{
		get
		{
			// The three comparisons together amount to reaching the smallest threshold. For
			// thresholds 5/10/20, progress 7 is claimable until claimed.
			return (Progress >= oneStar || Progress >= twoStars || Progress >= threeStars) && !IsClaimed;
		}
	}

	public bool IsClaimed
	{
		get
		{
			// Claiming stores -2 as progress, so the claim persists through the same PlayerPrefs
			// key.
			return Progress == -2;
		}
		set
		{
			if (value)
			{
				Progress = -2;
			}
		}
	}

	public int UnlockedStars
	{
		get
		{
			if (Progress >= threeStars)
			{
				return 3;
			}
			if (Progress >= twoStars)
			{
				return 2;
			}
			if (Progress >= oneStar)
			{
				return 1;
			}
			return 0;
		}
	}
}

/// <summary>
/// Ids of the achievements that PlayerData.InitAchievements creates, for IncrementAchievement.
/// </summary>
public static class Achievements
{
	public const int win_battles = 0;
	public const int battles = 6;
}
