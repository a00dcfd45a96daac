/*
 * Drives the leaderboard screens, the daily reward and the profile window against the players held
 * in Server.Players, checking what the menu shows against those records. Each test registers a
 * fresh player and sets a rank locally. The stats reach the server only through SendStats, so the
 * tests wait for the server record to change before opening a list. Writes to a server player
 * object are made under Server.Players.Lock, because the server reads those records while the game
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
	/// <summary>A new player whose daily rank the server has taken.</summary>
	static MenuSceneScript RankedToday(string prefix, uint dailyRank)
	{
		var menu = Register(NewName(prefix));
		PlayerData.DailyRank = dailyRank;
		WebCommunication.instance.SendStats();
		Until(() => Server.Players.ByName(PlayerData.MyName).DailyRank == dailyRank);
		return menu;
	}

	[Fact]
	public void TheAllTimeListShowsTheServersPlayersByRankWithWhoIsOnline()
	{
		var menu = Register(NewName("list"));
		// A rank of 100000 is meant to put the new player above every other player, so the top row
		// of the list is this player's own.
		PlayerData.Rank = 100000;
		WebCommunication.instance.SendStats();
		Until(() => Server.Players.ByName(PlayerData.MyName).Rank == 100000);
		menu.ShowLeaderBoard();
		Until(() => menu.leaderBoardScrollview.activeSelf);

		var rows = menu.leaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>();
		// The list is expected to hold at most the 50 highest ranks, ordered from highest to
		// lowest, exactly as the server holds them.
		var expected = Server.Players.All.OrderByDescending(p => p.Rank).Take(50).ToList();
		Assert.Equal(expected.Count, rows.Length);
		// If the check fails, the message prints the shown rows and the expected players side by
		// side as name:rank pairs.
		Assert.True(PlayerData.MyName == rows[0].txtName.text, string.Join(",", rows.Select(r => r.txtName.text + ":" + r.txtRank.text)) + " / " + string.Join(",", expected.Select(p => p.Name + ":" + p.Rank)));
		Assert.Equal(expected.Select(p => p.Name), rows.Select(r => r.txtName.text));
		Assert.Equal(expected[1].Wins.ToString(), rows[1].txtWins.text);
		// The player's own row is waited for, not asserted at once, because its green online mark
		// can arrive after the row itself.
		Until(() => rows[0].imgOnlineStatus.color == PlayerData.GameGreenColor);
		// White means not marked online; Hawk's row is expected to show no online mark.
		Assert.Equal(Color.white, rows.First(r => r.txtName.text == "Hawk").imgOnlineStatus.color);
	}

	[Fact]
	public void TheDailyListShowsTodaysRanksAndThePrizes()
	{
		var menu = RankedToday("daily", 9000);
		menu.ShowDailyLeaderboard();
		// The third prize label leaving "Loading..." is the sign that the prize amounts have
		// arrived, not only the list.
		Until(() => menu.dailyLeaderBoardScrollview.activeSelf && menu.dailyRanklistPrizes[2].text != "Loading...");

		var shown = menu.dailyLeaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>();
		// The rows are counted again after half a second, so rows added late are included; players
		// with a daily rank of 0 are expected to be left out of the list.
		Seconds(0.5f);
		Assert.Equal(Server.Players.All.Count(p => p.DailyRank > 0), menu.dailyLeaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>().Length);
		var first = shown[0];
		Assert.Equal(PlayerData.MyName, first.txtName.text);
		Assert.Equal("9000", first.txtRank.text);
		Assert.Equal("I. 5000", menu.dailyRanklistPrizes[0].text);
		Assert.Equal("III. 1000", menu.dailyRanklistPrizes[2].text);
	}

	[Fact]
	public void AClosedProfileLeavesTheDailyListItsOnlineMarks()
	{
		var menu = RankedToday("close", 9100);
		// Opens the all-time list, opens the profile behind its sixth row (index 5) and closes
		// that profile with its close button, each step given time to settle.
		Play("call MenuSceneScript.ShowLeaderBoard", "wait 2", "call MenuSceneScript.leaderBoardItems[5].OnPlayerClicked", "wait 2", "tap Menu/profileWindow/btnClose");
		Assert.False(menu.profileWindow.gameObject.activeSelf);

		// The daily list opened after the closed profile must still mark the player's own row
		// green.
		Play("call MenuSceneScript.ShowDailyLeaderboard", "wait 3");
		var mine = menu.dailyLeaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>().First(r => r.txtName.text == PlayerData.MyName);
		Assert.Equal(PlayerData.GameGreenColor, mine.imgOnlineStatus.color);
	}

	[Fact]
	public void AWonDailyRewardIsGrantedOnceAtTheNextLogin()
	{
		Register(NewName("reward"));
		var me = Server.Players.ByName(PlayerData.MyName);
		uint points = PlayerData.Points;
		// The reward is put on the server record after Restart, so that it is found on the next
		// login and not during registration.
		Restart();
		lock (Server.Players.Lock) me.DailyReward = 700;

		var menu = StartToMenu();
		// The 700 is added to the points only once: the server record's DailyReward is expected to
		// be back at 0 afterwards, and the server's own points must match.
		Until(() => PlayerData.Points == points + 700);
		Assert.True(menu.dailyRewardLeaderboardWonWindow.activeSelf);
		Until(() => menu.rlnDailyRewardLeaderboard.textComponent.text == "700");
		// Granting the reward must leave the header's rank as it is, showing the stored rank.
		Assert.Equal(PlayerData.Rank.ToString(), menu.txtHeaderRank.text);
		Assert.Equal(0, me.DailyReward);
		Until(() => me.Points == points + 700);
	}

	[Fact]
	public void AnotherPlayersProfileComesFromTheServerAndAnAIsWithItsCachedDrone()
	{
		var menu = Register(NewName("prof"));
		string other = NewName("other");
		// The other player exists only on the server, so every value the profile shows must have
		// been fetched from there.
		lock (Server.Players.Lock) Server.Players.Add(new GameServer.Player { Name = other, Password = "x", Rank = 321, HighestRank = 400, Wins = 7, Losses = 2, SuddenWins = 1, MapId = 2, DroneIndex = 3, BodyIndex = 20, BaseIndex = 21 });

		menu.profileWindow.ShowProfile(other, false);
		var profile = menu.profileWindow;
		Until(() => profile.windowSubParent.activeSelf);
		Assert.Equal("321", profile.txtRank.text);
		Assert.Equal("400", profile.txtHighestRank.text);
		// The ratio is wins over losses with two decimals: 7 / 2 = 3.50.
		Assert.Equal("3.50", profile.txtWinLooseRatio.text);
		Assert.Equal("1", profile.txtSuddenWins.text);
		Assert.Equal(PlayerData.MapIdToName(2), profile.txtMapName.text);
		Assert.Equal(DroneData.allDrones[3].name, profile.txtDroneName.text);

		// Raven is not among the added players; the profile is expected to show rank 520, the
		// drone at the first entry of the cached AI record, and the map unlocked at rank 520.
		menu.profileWindow.ShowProfile("Raven", false);
		Until(() => profile.txtRank.text == "520");
		Assert.Equal(DroneData.allDrones[PlayerData.cachedAIs["Raven"][0]].name, profile.txtDroneName.text);
		Assert.Equal(PlayerData.MapIdToName(PlayerData.CalculateUnlockedMapId(520)), profile.txtMapName.text);
	}
}
