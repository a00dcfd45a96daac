/*
 * Plays the tutorial end to end from the Splash scene, seeding the PlayerPrefs TutorialState so
 * the start routes to the stage under test: the flight school in Tutorial_0, the scripted duel in
 * Tutorial_1, the stun upgrade in the menu and the training battle in Tutorial_2. Each stage is
 * checked to leave the saved state at the next value, 1 to 4 in turn, and to open the following
 * scene or window. Time passes through Seconds, Until and Play, and collisions are raised by hand
 * with Engine.Contact.
 */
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

		// Leaving the landing and coming back starts the countdown of its four digits again.
		Engine.Contact(drone.gameObject, tutorial.gameObject, "enter");
		Seconds(0.5f);
		Engine.Contact(drone.gameObject, tutorial.gameObject, "exit");
		Engine.Contact(drone.gameObject, tutorial.gameObject, "enter");
		// At this point 4.2 seconds have passed since the first enter but only 3.7 since the
		// second, so hidden batteries show the countdown is measured from the second enter.
		Seconds(3.7f);
		Assert.False(tutorial.batteries.activeSelf);
		Until(() => tutorial.batteries.activeSelf);
		Engine.Contact(drone.gameObject, Named("battery_0"), "enter");
		Assert.Equal(5, drone.sessionPoints);
		Engine.Contact(drone.gameObject, tutorial.gameObject, "enter");
		Assert.True(tutorial.crate.activeSelf);
		Engine.Contact(drone.hookScript.gameObject, Named("hookPoint"), "enter");
		Seconds(0.2f);
		// The crate's bottom is looked up under either of its two names; it reaching the crate
		// zone 0.2 seconds after the hook touches hookPoint counts as one delivery.
		Engine.Contact(Named("crateBottom_my") ?? Named("crateBottom_ai"), tutorial.crateZone, "enter");
		Assert.Equal(1, drone.deliveredCrates);
		Until(() => tutorial.endScreen.activeSelf);

		tutorial.OnNextLevelClicked();
		Until(() => Engine.ActiveScene == "Tutorial_1" && LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialState"));
		Assert.Equal(PlayerType.AI, LevelManagerScript.instance.opponentDrone.playerType);
	}

	[Fact]
	public void TheScriptedDuelsStunAndRocketLessonsRunToItsEndAndItsNextOpensTheMenuAtStateTwo()
	{
		// Both prefs are written before Splash loads, so the start goes straight to Tutorial_1, as
		// the following wait confirms.
		PlayerPrefs.SetInt("PlayerPrefsVersion", 1);
		PlayerPrefs.SetInt("TutorialState", 1);
		Engine.LoadScene("Splash");
		Until(() => Engine.ActiveScene == "Tutorial_1" && LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null && LevelManagerScript.instance.myDrone.areGameRulesApplied);
		var level = LevelManagerScript.instance;
		var tutorial = TutorialScript.instance;
		var me = level.myDrone.attachedRigidbody;
		// Box looks up the level's single power-up pickup afresh on each call; Single throws on
		// zero or several, so every pickup step also checks that exactly one is on the field.
		GameObject Box() => level.levelPowerUps.Values.Single().gameObject;

		Engine.Contact(me.gameObject, Box(), "enter");
		Play("touch down Level/Drone_1/StuntTarget", "frames 1", "touch up");
		Assert.True(level.opponentDrone.isStunned);
		Assert.Equal(1, tutorial.tutorialSubStage);

		var crate = level.levelCrates[0].transform;
		Engine.Contact(level.myDrone.hookScript.gameObject, crate.Find("hookPoint").gameObject, "enter");
		Engine.Contact(crate.Find("crateBottom_my").gameObject, level.levelCrateZones[0].gameObject, "enter");
		Engine.Contact(me.gameObject, Box(), "enter");
		Assert.Equal(2, tutorial.tutorialSubStage);
		// The rocket locks on once the opponent is on screen beside the drone.
		Until(() => { me.position = level.opponentDrone.transform.position + new Vector3(3, 0); me.velocity = Vector2.zero; return PowerUpsManager.instance.rocketLock.gameObject.activeSelf; });
		Play("tap PowerUpsManager.leftPowerUpImages[0]");
		Assert.Equal(0, PlayerData.RocketPowerUp.currentValue);
		Engine.Contact(me.gameObject, Box(), "enter");
		Assert.Equal(3, tutorial.tutorialSubStage);
		Until(() => !level.opponentDrone.isStunned && level.opponentDrone.gameObject.activeSelf);
		Play("touch down Level/Drone_1/StuntTarget", "frames 1", "touch up");
		Assert.True(tutorial.bubble_2.activeSelf);

		// A timer of 1 ends the duel almost at once instead of waiting out its full length.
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
		// The state change and the hand hint can arrive in later frames, so both are awaited
		// rather than asserted right after the upgrade.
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
		// Resources are read after the game-over menu appears and before BacktoMainMenu, so each
		// reward granted by the toolbox can be checked as an exact difference.
		uint points = PlayerData.Points, bolts = PlayerData.Bolts, nuts = PlayerData.Nuts, propellers = PlayerData.Propellers;

		level.BacktoMainMenu();
		var box = level.victoryToolboxWindow;
		Assert.True(box.gameObject.activeSelf);
		// At least one of the four rewards must be above zero, and points, bolts, nuts and
		// propellers must each rise by exactly their matching reward.
		Assert.True(box.rewardItemOne + box.rewardItemTwo + box.rewardItemThree + box.rewardItemFour > 0);
		Assert.Equal(points + (uint)box.rewardItemOne, PlayerData.Points);
		Assert.Equal(bolts + (uint)box.rewardItemTwo, PlayerData.Bolts);
		Assert.Equal(nuts + (uint)box.rewardItemThree, PlayerData.Nuts);
		Assert.Equal(propellers + (uint)box.rewardItemFour, PlayerData.Propellers);
		level.OnVictoryToolboxDoneClicked();
		Until(() => Engine.ActiveScene == "MenuScene" && Object.FindObjectOfType<MenuSceneScript>() != null);
		Assert.Equal(4, PlayerData.TutorialState);
		menu = Object.FindObjectOfType<MenuSceneScript>();
		Until(() => menu.registerWindow.gameObject.activeSelf);
	}
}
