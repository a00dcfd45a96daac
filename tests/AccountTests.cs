using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AccountTests : GameTest
{
	[Fact]
	public void RegisteringInTheMenuStoresThePlayerAndConnectsToTheDuelServer()
	{
		string name = NewName("reg");
		var menu = Register(name);

		// Register has already waited for the login, so the header shows the name without another
		// wait.
		Assert.Equal(name, menu.txtHeaderName.text);
		var stored = Server.Players.ByName(name);
		// The id the game keeps and the id of the server's record must agree.
		Assert.Equal(PlayerData.ID, stored.Id);
		Assert.True(Server.Duels.IsOnline(stored.Id));
	}

	[Fact]
	public void NicknamesOfWrongLengthOrTakenAreRefused()
	{
		string taken = NewName("tak");
		Register(taken);
		// Restart keeps the prefs, so they are wiped and the tutorial skipped again to get a
		// device with no saved player.
		Restart();
		PlayerPrefs.DeleteAll();
		PastTutorial();
		var menu = StartToMenu();

		// "ab" is 2 characters and "abcdefghijklm" is 13, so both fail on length in the menu
		// itself; the status is checked with no wait.
		menu.txtRegisterNickname.text = "ab";
		menu.OnRegister();
		Assert.Equal("Nickname must be at least 3 charachters long", menu.txtStatus.text);
		menu.txtRegisterNickname.text = "abcdefghijklm";
		menu.OnRegister();
		Assert.Equal("Nickname cannot be longer than 12 symbols", menu.txtStatus.text);

		menu.txtRegisterNickname.text = taken;
		menu.OnRegister();
		// A taken name needs the server's answer, so this waits; the window stays open and nothing
		// is registered.
		Until(() => menu.txtStatus.text == "Sorry, that nickname is taken");
		Assert.True(menu.registerWindow.gameObject.activeSelf);
		Assert.False(PlayerData.IsRegistered);
	}

	[Fact]
	public void TheNextStartLogsInAndAppliesTheServersFields()
	{
		string name = NewName("log");
		Register(name);
		Restart();
		System.Threading.Thread.Sleep(500);
		var stored = Server.Players.ByName(name);
		// The server's record is changed before the next start. Its power-up string has a 2 as its
		// third value and a 5 as its last, which come back as the stun and machine gun levels.
		lock (Server.Players.Lock) { stored.Points = 4321; stored.Bolts = 17; stored.Wins = 3; stored.SuddenWins = 2; stored.PowerUps = "1_0_2_0_0_0_0_0_0_0_0_0_0_0_0_5"; }

		var menu = StartToMenu();
		Until(() => CommunicationScript.instance.isLoggedIn);
		Assert.Equal(4321u, PlayerData.Points);
		Assert.Equal(17u, PlayerData.Bolts);
		Assert.Equal(3u, PlayerData.Wins);
		Assert.Equal(2u, PlayerData.SuddenWins);
		Assert.Equal(2, PlayerData.StunPowerUp.currentLevel);
		Assert.Equal(5, PlayerData.MachineGunPowerUp.currentLevel);
		Assert.Equal("4321", menu.txtHeaderPoints.text);
	}

	[Fact]
	public void AnUnknownNameOpensTheLoginWindowWhereAKnownOneLogsInWithItsPasswordAndHeadsTheMenu()
	{
		string known = NewName("known");
		Register(known, "secret");
		// The saved name becomes one the server never registered, so the next start's login is
		// refused.
		PlayerData.MyName = NewName("nobody");
		Restart();

		var menu = StartToMenu();
		Until(() => menu.txtStatus.text == "Login nickname does not exist. Please check nickname.");
		Assert.True(menu.registerWindow.gameObject.activeSelf);
		// The rank is set on the server before the login, so the header can only show 160 if the
		// login applies the server's fields.
		lock (Server.Players.Lock) Server.Players.ByName(known).Rank = 160;
		menu.txtRegisterNickname.text = known;
		menu.txtRegisterPassword.text = "wrong";
		// With a known name, OnRegister is answered as a login and checks the password.
		menu.OnRegister();
		Until(() => menu.txtStatus.text == "Login password is wrong. Please check nickname and password.");
		menu.txtRegisterPassword.text = "secret";
		menu.OnRegister();
		Until(() => menu.mainWindow.gameObject.activeSelf);
		Assert.Equal(known, menu.txtHeaderName.text);
		Assert.Equal("160", menu.txtHeaderRank.text);
	}

	[Fact]
	public void AnotherVersionOrAReplyThatIsNoVersionShowsTheUpdateScreen()
	{
		PastTutorial();
		// One reply is a different version number, the other an HTML page that is no version at
		// all.
		foreach (string version in new[] { "10", "<html>Sign in to this network</html>" })
		{
			Server.Web.Version = version;
			try
			{
				Engine.LoadScene("Splash");
				var splash = Object.FindObjectOfType<SplashScript>();
				Until(() => splash.updateScreen.activeSelf);
				// A further second shows the game stays on the splash and does not go on to the
				// menu.
				Seconds(1);
				Assert.Equal("Splash", Engine.ActiveScene);
			}
			finally { Server.Web.Version = "9"; }
		}
	}

	[Fact]
	public void QuittingFromTheMenuKeepsTheSessionsPlayTimeOnce()
	{
		var menu = Register(NewName("quit"));
		Seconds(2);
		menu.OnToolboxClicked(0);
		menu.OnToolboxClicked(0);
		menu.OnQuitClicked();
		// The prefs were wiped when the test began, so a play time kept twice would not equal the
		// whole seconds of Time.time.
		Assert.Equal((int)Time.time, PlayerPrefs.GetInt("OverAllPlayTime"));
		Assert.False(CommunicationScript.instance.isRunning);
	}

	[Fact]
	public void ALongPauseStartsAgainFromTheSplashAndLogsInAgain()
	{
		Register(NewName("bg"));
		var first = CommunicationScript.instance;

		// A pause of 1.5 s of real time is short: the same connection stays logged in.
		Engine.Pause(true);
		System.Threading.Thread.Sleep(1500);
		Engine.Pause(false);
		Engine.Frame();
		Assert.True(first.isLoggedIn);

		// A suspend stamp 10 seconds in the past makes the pause long; the resume that follows
		// reads it and returns to the splash.
		PlayerPrefs.SetString("SuspendTimeStamp", (PlayerData.ToUnixTime(System.DateTime.Now) - 10).ToString());
		Engine.Pause(false);
		Until(() => Engine.ActiveScene == "Splash");
		// A destroyed Unity object converts to false, so this shows the old connection object is
		// gone.
		Assert.False(first);
		Until(() => Engine.ActiveScene == "MenuScene" && CommunicationScript.instance != null && CommunicationScript.instance.isLoggedIn);
	}
}
