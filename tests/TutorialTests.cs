using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialTests : GameTest
{
	static GameObject Named(string name) => GameObject.Find(name);

	[Fact]
	public void TheFlightSchoolLandsCollectsDeliversAndMovesToTheScriptedDuel()
	{
		Engine.LoadScene("Splash");
		Until(() => Engine.ActiveScene == "Tutorial_0" && TutorialScript.instance != null);
		var tutorial = TutorialScript.instance;
		var drone = tutorial.playerScript;
		Seconds(1.2f);
		Input.SetTouch(true);
		Seconds(1.5f);
		Assert.True(drone.attachedRigidbody.velocity.y > 0);
		Input.SetTouch(false);

		Engine.Contact(drone.gameObject, tutorial.gameObject, "enter");
		Until(() => tutorial.batteries.activeSelf);
		Engine.Contact(drone.gameObject, Named("battery_0"), "enter");
		Assert.Equal(5, drone.sessionPoints);
		Engine.Contact(drone.gameObject, tutorial.gameObject, "enter");
		Assert.True(tutorial.crate.activeSelf);
		Engine.Contact(drone.hookScript.gameObject, Named("hookPoint"), "enter");
		Seconds(0.2f);
		Engine.Contact(Named("crateBottom_my") ?? Named("crateBottom_ai"), tutorial.crateZone, "enter");
		Assert.Equal(1, drone.deliveredCrates);
		Until(() => tutorial.endScreen.activeSelf);

		tutorial.OnNextLevelClicked();
		Until(() => Engine.ActiveScene == "Tutorial_1" && LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialState"));
		Assert.Equal(PlayerType.AI, LevelManagerScript.instance.opponentDrone.playerType);
	}

	[Fact]
	public void TheScriptedDuelEndsAtZeroAndItsNextOpensTheMenuAtStateTwo()
	{
		PlayerPrefs.SetInt("PlayerPrefsVersion", 1);
		PlayerPrefs.SetInt("TutorialState", 1);
		Engine.LoadScene("Splash");
		Until(() => Engine.ActiveScene == "Tutorial_1" && LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null && LevelManagerScript.instance.myDrone.areGameRulesApplied);
		var level = LevelManagerScript.instance;
		level.timer = 1;
		Until(() => TutorialScript.instance.endScreen.activeSelf);

		TutorialScript.instance.OnNextLevelClicked();
		Until(() => Engine.ActiveScene == "MenuScene" && Object.FindObjectOfType<MenuSceneScript>() != null);
		Assert.Equal(2, PlayerData.TutorialState);
		Assert.Equal(1200u, PlayerData.Points);
	}

	[Fact]
	public void UpgradingTheStunInTheMenuMovesToStateThree()
	{
		PlayerPrefs.SetInt("PlayerPrefsVersion", 1);
		PlayerPrefs.SetInt("TutorialState", 2);
		PlayerData.Points = 1200;
		var menu = StartToMenu();
		menu.ShowPowerUps();
		var stun = menu.powerUpItems.First(i => i.powerUp.type == PowerUpType.Stun);

		stun.Upgrade();

		Assert.Equal(1, PlayerData.StunPowerUp.currentLevel);
		Until(() => PlayerData.TutorialState == 3);
		Until(() => menu.tutorialPowerUpHandThree.activeSelf);
	}

	[Fact]
	public void WinningTheTrainingBattleGrantsTheToolboxAndAsksToRegister()
	{
		PlayerPrefs.SetInt("PlayerPrefsVersion", 1);
		PlayerPrefs.SetInt("TutorialState", 3);
		var menu = StartToMenu();
		menu.OnTrainingBattleClicked();
		Until(() => Engine.ActiveScene == "Tutorial_2" && LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null && LevelManagerScript.instance.myDrone.areGameRulesApplied);
		var level = LevelManagerScript.instance;
		level.myDrone.deliveredCrates = 1;
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
		uint points = PlayerData.Points;

		level.BacktoMainMenu();
		Assert.True(level.victoryToolboxWindow.gameObject.activeSelf);
		Assert.True(PlayerData.Points >= points);
		level.OnVictoryToolboxDoneClicked();
		Until(() => Engine.ActiveScene == "MenuScene" && Object.FindObjectOfType<MenuSceneScript>() != null);
		Assert.Equal(4, PlayerData.TutorialState);
		menu = Object.FindObjectOfType<MenuSceneScript>();
		Until(() => menu.registerWindow.gameObject.activeSelf);
	}
}
