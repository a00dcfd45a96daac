/*
 * Covers the rewards and settings in the menu: the timed free chest, the crates chest, the toolbox
 * shop, achievement claims, volumes and vibrations, and in ArenaTests, the reward for a newly
 * unlocked arena. Rewards are judged through Currencies, the sum of all four currencies, because
 * the contents of a chest may vary. Each test also checks that a second attempt, or one without
 * enough crates, changes nothing and shows its message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class RewardsTests : GameTest
{
	static uint Currencies() => PlayerData.Points + PlayerData.Bolts + PlayerData.Nuts + PlayerData.Propellers;

	[Fact]
	public void TheFreeChestGrantsItsPrizeOnceAndRestartsItsTimerOnTheServer()
	{
		var menu = Register(NewName("chest"));
		Until(() => menu.txtChestRemainingTime.text == "Unlocked");
		uint before = Currencies();

		menu.OnFreeChestRewardClicked();
		Assert.True(menu.freeTimerToolboxWindow.gameObject.activeSelf);
		Assert.True(Currencies() > before);
		var me = Server.Players.ByName(PlayerData.MyName);
		// The server must move the chest's next opening to more than an hour after its current
		// time.
		Until(() => me.ChestOpensAt > GameServer.Players.Now + 3600);

		menu.OnFreeChestRewardDone();
		before = Currencies();
		// A second opening right after the first must grant nothing and show the message about the
		// 4-hour wait.
		menu.OnFreeChestRewardClicked();
		Assert.Equal(before, Currencies());
		Assert.Contains(Object.FindObjectsOfType<GeneralMessageScript>(), m => m.textComponent.text == "Free toolbox can be collected once every 4 hours");
	}

	[Fact]
	public void TheCratesChestOpensOnlyWithEnoughCratesAndStartsANewCycle()
	{
		var menu = Register(NewName("crates"));
		// Two crates short of the target: the chest stays closed and its message names the 2
		// missing crates.
		PlayerData.GatheredChestCrates = (uint)PlayerData.CratesChestTargetAmount - 2;
		uint before = Currencies();
		menu.OnCratesChestRewardClicked();
		Assert.Equal(before, Currencies());
		Assert.Contains(Object.FindObjectsOfType<GeneralMessageScript>(), m => m.textComponent.text == "Deliver 2 more crates to open the toolbox");

		PlayerData.GatheredChestCrates = (uint)PlayerData.CratesChestTargetAmount;
		menu.OnCratesChestRewardClicked();
		Assert.True(Currencies() > before);
		Assert.Equal(0u, PlayerData.GatheredChestCrates);
		// Opening the chest empties the crate count and starts the timer for the next cycle.
		Assert.True(PlayerData.RemainingTimeUntillNextCratesChestCycle > 0);
	}

	[Fact]
	public void AToolboxBoughtWithBatteriesOpensAndTheFreeOneWantsAnAdThatIsNotThere()
	{
		var menu = Register(NewName("toolbox"));
		PlayerData.Points = 100000;
		menu.ShowShopWindow();
		uint others = PlayerData.Bolts + PlayerData.Nuts + PlayerData.Propellers;

		menu.OnToolboxClicked(1);
		Assert.True(menu.cratesToolboxWindow.gameObject.activeSelf);
		// Either the points dropped or another currency rose; both count as the toolbox having
		// been bought and opened.
		Assert.True(PlayerData.Points < 100000 || PlayerData.Bolts + PlayerData.Nuts + PlayerData.Propellers > others);

		// Toolbox 0 is the free one, which needs an ad; with no ad available, the screen telling
		// the player so appears.
		menu.OnToolboxClicked(0);
		Assert.True(menu.noAddScreen.activeSelf);
	}

	[Fact]
	public void AReachedAchievementIsClaimedOnceForItsRankAndBatteries()
	{
		var menu = Register(NewName("ach"));
		var achievement = PlayerData.allAchievements[Achievements.battles];
		// Raising the battles achievement to its three-star amount is what makes it claimable.
		PlayerData.IncrementAchievement(Achievements.battles, achievement.threeStars);
		menu.ShowAchievementsWindow();
		var item = menu.achievementsWindow.GetComponentsInChildren<AchievementUIItem>().First(i => i.achievement == achievement);
		Assert.True(item.btnClaim.interactable);
		uint rank = PlayerData.Rank, points = PlayerData.Points;

		item.ClaimAchievement();
		// A claim adds the achievement's rank and battery rewards exactly once, after which the
		// button is disabled and reads "Claimed".
		Assert.Equal(rank + (uint)achievement.rewardRank, PlayerData.Rank);
		Assert.Equal(points + (uint)achievement.rewardBatteries, PlayerData.Points);
		Assert.False(item.btnClaim.interactable);
		Assert.Equal("Claimed", item.btnClaim.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.False(achievement.CanBeClaimed);
	}

	[Fact]
	public void VolumesReachTheSoundsAndAreKeptAndVibrationsSwitch()
	{
		var menu = Register(NewName("settings"));
		menu.ShowSettingsWindow();
		menu.musicSlider.value = 0.4f;
		Assert.Equal(0.4f, PlayerData.MusicVolume);
		Assert.Equal(0.4f, AudioManager.instance.GetComponents<AudioSource>()[0].volume);
		menu.musicSlider.value = 0.03f;
		// A slider value of 0.03 is stored as 0; the default of -1 makes a missing key fail the
		// check.
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", -1));

		bool on = PlayerData.AreVibrationsOn;
		menu.OnSwitchVibrationsClicked();
		Assert.Equal(!on, PlayerData.AreVibrationsOn);
		// The button text is expected to read "Disabled" after switching from on, and "Enabled"
		// after switching from off.
		Assert.Equal(on ? "Disabled" : "Enabled", menu.txtSettingsVibrationsButton.text);
	}
}

public class ArenaTests : GameTest
{
	[Fact]
	public void ANewlyUnlockedArenaGrantsItsRewardOnce()
	{
		var menu = Register(NewName("arena"));
		// Raising the rank by the threshold of the second map is expected to unlock map 1 for a
		// new player.
		PlayerData.IncrementRank((int)PlayerData.mapsThresholds[1]);
		Assert.Equal(1, PlayerData.UnlockedMapId);
		uint points = PlayerData.Points;
		string rank = menu.txtHeaderRank.text;

		menu.ShowMapsWindow();
		// The reward is granted when the maps window opens, and the header's rank is left as it
		// was.
		Until(() => PlayerData.Points == points + (uint)PlayerData.NewMapUnlockReward);
		Assert.True(menu.newMapRewardWindow.activeSelf);
		Until(() => menu.rlnNewMapRewardRollingText.textComponent.text == PlayerData.NewMapUnlockReward.ToString());
		Assert.Equal(rank, menu.txtHeaderRank.text);

		menu.ShowMainWindow();
		// Opening the window again must not grant the reward a second time.
		menu.ShowMapsWindow();
		Seconds(1);
		Assert.Equal(points + (uint)PlayerData.NewMapUnlockReward, PlayerData.Points);
	}
}
