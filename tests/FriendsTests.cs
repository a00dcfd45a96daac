using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsTests : GameTest
{
	GameServer.Player pal;

	/// <summary>Signs in as "me" with friends pal (registered, rank 77) and a stranger (not playing).</summary>
	MenuSceneScript FriendsOpen(bool palOnline, out OtherDevice palDevice)
	{
		string palName = NewName("pal");
		// The FbId "fb" plus the name matches the first entry of FACEBOOK_FRIENDS, which ties that
		// friend to this record.
		lock (Server.Players.Lock) pal = Server.Players.Add(new GameServer.Player { Name = palName, Password = "x", Rank = 77, FbId = "fb" + palName });
		Environment.SetEnvironmentVariable("FACEBOOK_USER", "fbme" + palName + ":Me");
		// The stranger's id has no server record.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "fb" + palName + ":Pal,fbnobody:Stranger");
		var menu = Register(NewName("me"));
		// An offline friend gets no device; callers then pass null to using, which is allowed.
		palDevice = palOnline ? new OtherDevice(pal.Id, palName) : null;
		menu.ShowFriendsWindow();
		menu.OnFBConnectClicked();
		Until(() => menu.friendsScroller.activeSelf);
		return menu;
	}

	/// <summary>
	/// Finds the shown row by game id; First throws when the friend's row is hidden.
	/// </summary>
	UIFacebookFriendItem PalRow(MenuSceneScript menu) => menu.facebookItems.First(i => i.gameObject.activeSelf && i.fbProfile.gameID == pal.Id);

	/// <summary>
	/// Taps through the command player, using the row's index in facebookItems.
	/// </summary>
	void TapBattle(MenuSceneScript menu) => Play("tap MenuSceneScript.facebookItems[" + Array.IndexOf(menu.facebookItems, PalRow(menu)) + "].btnBattle");

	[Fact]
	public void SigningInRegistersTheIdAndListsTheRegisteredFriendsWithRankAndOnlineState()
	{
		var menu = FriendsOpen(true, out var device);
		using (device)
		{
			Assert.Equal("fbme" + pal.Name, Server.Players.ByName(PlayerData.MyName).FbId);
			var rows = menu.facebookItems.Where(i => i.gameObject.activeSelf).ToList();
			// One row is the player himself and one is the friend; the stranger gets no row.
			Assert.Equal(2, rows.Count);
			var row = PalRow(menu);
			Assert.Equal(pal.Name, row.txtName.text);
			Assert.Equal("77", row.txtRank.text);
			// The friend's row comes first.
			Assert.Equal("1.", row.txtPosition.text);
			Assert.True(row.fbProfile.isOnline);
			Assert.False(menu.noFriendsText.activeSelf);
		}
	}

	[Fact]
	public void WithNoFriendsPlayingTheListShowsThePlayerAloneAndSaysSo()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER", "fbalone:Alone");
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "");
		var menu = Register(NewName("alone"));
		menu.ShowFriendsWindow();
		menu.OnFBConnectClicked();
		Until(() => menu.friendsScroller.activeSelf);
		Assert.True(menu.noFriendsText.activeSelf);
		// With no friends, only the player's own row is shown.
		Assert.Equal(PlayerData.MyName, menu.facebookItems.Single(i => i.gameObject.activeSelf).txtName.text);
	}

	[Fact]
	public void AChallengeGoesToTheFriendAndHisDeclineShowsOnHisRow()
	{
		var menu = FriendsOpen(true, out var device);
		using (device)
		{
			TapBattle(menu);
			var challenge = (ChallengeInfo)device.Expect(NetworkCommand.ChallengePlayer).data;
			Assert.Equal(PlayerData.ID, challenge.playerId);
			Assert.Equal(PlayerData.MyName, challenge.playerName);

			// The decline from the friend's device carries the challenger's id, and the friend's
			// row then shows it.
			Write(device.stream, NetworkCommand.DeclineChallengePlayer, new ChallengeInfo { playerId = PlayerData.ID, playerName = "" });
			Until(() => PalRow(menu).txtBattleButton.text == "Declined");
		}
	}

	[Fact]
	public void AChallengeToAFriendWhoWentOfflineSaysSoAndAnOfflineFriendsButtonDoesNothing()
	{
		var menu = FriendsOpen(true, out var device);
		// Closing the friend's socket takes him offline on the server while his row still offers a
		// battle.
		device.Dispose();
		Until(() => !Server.Duels.IsOnline(pal.Id));
		TapBattle(menu);
		Until(() => PalRow(menu).txtBattleButton.text == "Just went offline");

		// Opening the window again refreshes the rows, and a tap on an offline friend's row then
		// changes nothing.
		menu.ShowFriendsWindow();
		Until(() => PalRow(menu).txtBattleButton.text == "Battle");
		TapBattle(menu);
		Seconds(1);
		Assert.Equal("Battle", PalRow(menu).txtBattleButton.text);
	}

	[Fact]
	public void AcceptingAFriendsChallengeStartsTheDuelForBoth()
	{
		var menu = FriendsOpen(true, out var device);
		using (device)
		{
			// The friend's device sends the challenge, and a popup with his name opens.
			Write(device.stream, NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = PlayerData.ID, playerName = pal.Name });
			Until(() => menu.challengedPopup.gameObject.activeSelf);
			Assert.Equal(pal.Name + " is challenging you to a battle", menu.txtChallengePopup.text);

			menu.OnAcceptPlayerChallenge();
			var duel = (DuelData)device.Expect(NetworkCommand.StartDuel).data;
			// Accepting sends StartDuel to the challenger marked as a challenge, and the friend
			// becomes the opponent.
			Assert.True(duel.isChallenge);
			Until(() => PlayerData.OpponentName == pal.Name);
		}
	}

	[Fact]
	public void InvitingFriendsMovesTheInviteAchievementAndTheSettingSwitchesSignInOffAndOn()
	{
		var menu = FriendsOpen(false, out _);
		int progress = PlayerData.allAchievements[4].Progress;
		menu.InviteFriends();
		// One invite moves achievement 4 on by 2.
		Assert.Equal(progress + 2, PlayerData.allAchievements[4].Progress);

		// Each click turns the Facebook setting over, and the settings button shows it.
		menu.OnSwitchFacebookClicked();
		Assert.False(PlayerData.IsFacebookEnabled);
		menu.ShowSettingsWindow();
		Assert.Equal("Disabled", menu.txtSettingsFacebookButton.text);
		menu.OnSwitchFacebookClicked();
		Assert.True(PlayerData.IsFacebookEnabled);
		Assert.Equal("Enabled", menu.txtSettingsFacebookButton.text);
	}
}
