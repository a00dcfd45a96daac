/*
 * Plays AI duels and feeds them simulated physics contacts through Engine.Contact, using the
 * phases "enter", "stay" and "exit". It then checks how the match reacts: the camera's follow and
 * zoom, the battery magnet, a sudden-death crate, the rocket tutorial hand and the AI's border
 * avoidance. Each test starts its own duel through StartAIDuel and reads the level's drones,
 * collectables and UI directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchScriptTests : GameTest
{
	[Fact]
	public void TheCameraFollowsTheDroneAndZoomsInWhileItStandsOnAFootboard()
	{
		var level = StartAIDuel("camera");
		var drone = level.myDrone;
		var camera = CameraScript.camInstance;
		Seconds(1);
		// After one second the camera has to be within one world unit of the drone.
		Assert.True(Vector2.Distance(camera.transform.position, drone.transform.position) < 1);

		var ground = new GameObject("ground");
		ground.AddComponent<BoxCollider2D>();
		// A contact between the footboard and any collider counts as standing; the camera reaches
		// zoomedInSize within 1.5 s, and after the exit it returns to normalSize.
		Engine.Contact(drone.droneSpritesParent.Find("footboard").gameObject, ground, "enter");
		Seconds(1.5f);
		Assert.Equal(camera.zoomedInSize, camera.cam.orthographicSize);
		Engine.Contact(drone.droneSpritesParent.Find("footboard").gameObject, ground, "exit");
		Seconds(1.5f);
		Assert.Equal(camera.normalSize, camera.cam.orthographicSize);
	}

	[Fact]
	public void AMagnetPullsABatteryAndAPowerUpToTheDroneWhichCollectsThem()
	{
		var level = StartAIDuel("magnet");
		var drone = level.myDrone;
		// Making the drone kinematic keeps physics from moving it, so the placed battery and box
		// stay at a known 4 units on either side.
		drone.attachedRigidbody.isKinematic = true;
		drone.SetBatteryMagnet(true);
		var battery = level.levelCollectables[0];
		battery.transform.position = drone.transform.position + new Vector3(4, 0);
		var box = level.levelPowerUps.Values.First();
		box.position = drone.transform.position + new Vector3(-4, 0);
		int powerUps = PowerUpsManager.instance.myActivatedPowerUps.Count;

		Engine.Contact(drone.gameObject, battery, "enter");
		Engine.Contact(drone.gameObject, box.gameObject, "enter");
		// The battery is already pulled right after the contact, before any frame has run.
		Assert.True(battery.GetComponent<PointScript>().isMoving);
		// One collected battery is expected to raise sessionPoints to 5, and the box to add
		// exactly one activated power-up.
		Until(() => drone.sessionPoints == 5 && PowerUpsManager.instance.myActivatedPowerUps.Count == powerUps + 1);
		Assert.False(battery.GetComponent<PointScript>().isShaking);
	}

	[Fact]
	public void ACrateInTheOpponentsSuddenDeathZoneWinsAtOnce()
	{
		var level = StartAIDuel("sudden");
		// The drone's index in level.drones chooses the sudden-death zone at the same slot.
		int mySlot = System.Array.IndexOf(level.drones, level.myDrone);
		var crate = level.levelCrates.Values.First().gameObject;
		Engine.Contact(crate, level.suddenDeathEvents[mySlot].gameObject, "enter");
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("You Win via Sudden Death!", level.txtResolution.text);
		// For a freshly registered player, one sudden-death win puts SuddenWins at exactly 1.
		Assert.Equal(1u, PlayerData.SuddenWins);
	}

	[Fact]
	public void TheRocketHandShowsWhileTheRocketWaitsAndGoesAtTheEnd()
	{
		var level = StartAIDuel("hand");
		PlayerData.IsRocketHandActive = true;
		PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Rocket, 0);
		// Exactly one child of the help UI may be a hand clone; Single fails if there is none or
		// more than one.
		var hand = UIHelpScript.instance.transform.Cast<Transform>().Single(t => t.name.StartsWith("handPrefab(Clone)"));
		Assert.True(hand.gameObject.activeSelf);
		Assert.Equal(PlayerData.RocketPowerUp.imgCurrentValue.transform.position, hand.position);

		// Setting the timer to 1 ends the match within about a second, which is where the hand
		// must be hidden.
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
		Assert.False(hand.gameObject.activeSelf);
	}

	[Fact]
	public void TheAIsBordersPushItBackFromTheEdgeUntilItLeaves()
	{
		var level = StartAIDuel("border");
		var ai = level.opponentDrone.aiNav;
		var wall = new GameObject("wall");
		wall.AddComponent<BoxCollider2D>();
		var left = ai.borderColliders.transform.Find("Left").gameObject;
		Vector2 before = level.opponentDrone.attachedRigidbody.velocity;
		// Thirty frames of a touching left border give the AI time to react; its push has to raise
		// the x velocity, that is, move the drone away from the left edge.
		for (int i = 0; i < 30; i++) { Engine.Contact(left, wall, "stay"); Engine.Frame(); }
		Assert.True(ai.isAvoidingCollision);
		Assert.True(level.opponentDrone.attachedRigidbody.velocity.x > before.x);
		Engine.Contact(left, wall, "exit");
		// Avoidance ends as soon as the contact ends, with no frame run in between.
		Assert.False(ai.isAvoidingCollision);
	}
}
