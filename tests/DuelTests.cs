/*
 * Plays AI duels through the whole game. StartAIDuel registers a fresh player, searches from the
 * menu and returns the LevelManagerScript once the player's drone applies the rules. Tests then
 * drive the duel with Engine.Contact between objects, set fields such as timer, health or
 * deliveredCrates directly, and run frames. Checks cover drone assembly, hooking and delivering
 * crates, the end of the clock, rockets, power-ups, the force field, the AI's path following, and
 * respawning. Private state (AI_Navigation's path, the engine's coroutine list) is read by
 * reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DuelTests : GameTest
{
	/// <summary>
	/// transform.Find returns null for a missing child, so a wrong name ends in a
	/// NullReferenceException here.
	/// </summary>
	static GameObject Child(GameObject go, string name) => go.transform.Find(name).gameObject;

	[Fact]
	public void AnAIDuelAssemblesBothDronesAndRunsTheClock()
	{
		// Each test passes its own prefix, so every duel has a new player.
		var level = StartAIDuel("arena");
		Assert.Equal(PlayerType.Multiplayer, level.myDrone.playerType);
		Assert.Equal(PlayerType.AI, level.opponentDrone.playerType);
		var core = level.myDrone.droneSpritesParent.GetChild(0);
		Assert.Equal("droneCore_0", core.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(PlayerData.SelectedDrone.Core.colliderPoints[0], core.GetComponent<PolygonCollider2D>().GetPath(0));
		var body = PlayerData.SelectedDrone.Body;
		// A propeller body gets one rotor animator for each propeller coordinate and no jet
		// particles; a jet body gets the reverse. A null array counts as zero.
		Assert.Equal(body.isUsingPropellers ? body.propellerCoordinatesInGame.Length : 0, level.myDrone.rotorAnimators?.Length ?? 0);
		Assert.Equal(body.isUsingPropellers ? 0 : body.jetEnginesColliderPoints.Length, level.myDrone.jetParticles?.Length ?? 0);
		Assert.Equal(3, PowerUpsCount(level));
		Seconds(2.2f);
		// After about 2.2 s of frames, the countdown is within 146 to 148, which leaves room for
		// frame timing.
		Assert.InRange(level.timer, 146, 148);
	}

	static int PowerUpsCount(LevelManagerScript level) => level.levelPowerUps.Count;

	[Fact]
	public void AHookedCrateDeliveredToAZoneCountsFifteenPointsAndOneBrushedOnTheWayIsLeftAlone()
	{
		var level = StartAIDuel("crate");
		var drone = level.myDrone;
		uint points = PlayerData.Points;
		var crate = level.levelCrates[1].gameObject;

		// Touching crate 1's hook point hooks it and queues one crate to spawn.
		Engine.Contact(drone.hookScript.gameObject, Child(crate, "hookPoint"), "enter");
		Assert.True(drone.hookScript.isCrateHookedUp);
		Assert.Single(level.spawningCrates);
		// A second crate brushed while one is hooked changes neither the hooked id nor the spawn
		// queue.
		Engine.Contact(drone.hookScript.gameObject, Child(level.levelCrates[2].gameObject, "hookPoint"), "enter");
		Assert.Equal(1, drone.hookScript.attachedCrateId);
		Assert.Single(level.spawningCrates);
		Seconds(0.5f);
		// The crate's own bottom entering zone 0 is what counts as delivery.
		Engine.Contact(Child(crate, "crateBottom_my"), level.levelCrateZones[0].gameObject, "enter");

		Assert.Equal(1, drone.deliveredCrates);
		Assert.Equal(15, drone.sessionPoints);
		// The 15 points go both to the duel's session and to the player's saved total.
		Assert.Equal(points + 15, PlayerData.Points);
		Assert.False(drone.hasCrateAttached);
	}

	[Fact]
	public void AtZeroTheOneWithMoreCratesWinsAndTheServerKeepsTheResult()
	{
		var level = StartAIDuel("score");
		// The AI opponent is also a server record; its loss count is expected to rise by one.
		var ai = Server.Players.ById(PlayerData.OpponentId);
		uint aiLosses = ai.Losses + 1;
		level.myDrone.deliveredCrates = 2;
		level.opponentDrone.deliveredCrates = 1;
		// With the timer at 1 the clock runs out within the next frames; 2 crates against 1 is a
		// win.
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("You Win!", level.txtResolution.text);
		Assert.Equal(1u, PlayerData.Wins);
		var me = Server.Players.ByName(PlayerData.MyName);
		// The server's records change later than the local ones, so these wait.
		Until(() => me.Wins == 1);
		Until(() => ai.Losses == aiLosses);
	}

	[Fact]
	public void EqualCratesAtZeroIsADrawAndFewerALoss()
	{
		var level = StartAIDuel("draw");
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("Time is up. It's a tie!", level.txtResolution.text);
		// The player is new, so a tie leaves wins plus losses at zero.
		Assert.Equal(0u, PlayerData.Wins + PlayerData.Losses);

		// Restart and wiped prefs start the second duel as a new device, so losses count from
		// zero.
		Restart();
		PlayerPrefs.DeleteAll();
		level = StartAIDuel("loss");
		level.opponentDrone.deliveredCrates = 1;
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("You lose", level.txtResolution.text);
		Assert.Equal(1u, PlayerData.Losses);
	}

	[Fact]
	public void ARocketAtTheOpponentTakesItsDamageAndADefusedOneNone()
	{
		var level = StartAIDuel("rocket");
		var target = level.opponentDrone;
		target.health = 15;
		ushort id = level.myDrone.LaunchRocketToOpponent();
		var rocket = level.activeRockets[id];
		// The rocket object is destroyed when it hits; a Unity null check waits for that.
		Until(() => !rocket);
		Assert.Equal(15 - PlayerData.RocketDamage, target.health);

		id = level.myDrone.LaunchRocketToOpponent();
		// A premature explosion removes the rocket from activeRockets at once, and a second later
		// the target's health is unchanged.
		level.activeRockets[id].GetComponent<RocketScript>().PrematureExplosion();
		Assert.False(level.activeRockets.ContainsKey(id));
		Seconds(1);
		Assert.Equal(15 - PlayerData.RocketDamage, target.health);
	}

	[Fact]
	public void ACollectedPowerUpIsActivatedAndRespawnsLater()
	{
		var level = StartAIDuel("collect");
		var box = level.levelPowerUps.Values.First();
		// GetItemNameId gives the key under which this box is kept in levelPowerUps.
		int id = LevelManagerScript.GetItemNameId(box.name);
		int before = PowerUpsManager.instance.myActivatedPowerUps.Count;

		Engine.Contact(level.myDrone.gameObject, box.gameObject, "enter");
		Seconds(0.1f);

		Assert.False(level.levelPowerUps.ContainsKey(id));
		Assert.Equal(before + 1, PowerUpsManager.instance.myActivatedPowerUps.Count);
		// The respawn is queued at the collected box's own position.
		Assert.Contains(level.spawningPowerUps, s => s.position == (Vector2)box.position);
	}

	[Fact]
	public void TheOtherDroneInsideAForceFieldIsPushedAwayFromIt()
	{
		var level = StartAIDuel("field");
		// Activating the tutorial force field for the player creates the object named
		// ForceField_Multiplayer.
		PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.ForceField, 0);
		var field = GameObject.Find("ForceField_Multiplayer");
		var ai = level.opponentDrone;
		// The AI is put at rest 1 unit to the field's right, so a push away from it shows as a
		// positive x velocity after one stay contact.
		ai.attachedRigidbody.position = (Vector2)field.transform.position + new Vector2(1, 0);
		ai.attachedRigidbody.velocity = Vector2.zero;
		Engine.Contact(ai.gameObject, field, "stay");
		Assert.True(ai.attachedRigidbody.velocity.x > 0, ai.attachedRigidbody.velocity.ToString());
	}

	[Fact]
	public void TheAIFindsAPathAroundAnObstacleAndSteersAlongIt()
	{
		var level = StartAIDuel("nav");
		var ai = level.opponentDrone.aiNav;
		var body = level.opponentDrone.attachedRigidbody;
		// The route from (-6,-1) to (6,-1) must leave the straight line: some point near x = 0
		// lies at y ≥ 1 or y ≤ -3.
		body.position = new Vector2(-6, -1);
		body.velocity = Vector2.zero;
		ai.SetDestination(new Vector2(6, -1));
		Until(() => ai.hasPath);
		var path = (Vector2[])typeof(AI_Navigation).GetField("path", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai);

		Assert.True(path.Length > 1, string.Join(" ", path));
		Assert.Contains(path, p => Mathf.Abs(p.x) <= 1.2f && (p.y >= 1 || p.y <= -3));
		// The path ends exactly at the destination, as PolyNav2D.ComputePath puts the end point
		// last.
		Assert.Equal(new Vector2(6, -1), path[path.Length - 1]);
		Seconds(2);
		Assert.True(body.position.x > -6, body.position.ToString());
	}

	[Fact]
	public void ADroneAtZeroExplodesAndRespawnsWithItsHealth()
	{
		var level = StartAIDuel("crash");
		var ai = level.opponentDrone;
		int full = ai.initialHealth;
		// Damage equal to the current health brings it to zero; the drone is hidden, then shown
		// again with its initial health.
		ai.TakeDamage(ai.health);
		Until(() => !ai.gameObject.activeSelf);
		Until(() => ai.gameObject.activeSelf);
		Assert.Equal(full, ai.health);
		Assert.True(ai.areGameRulesApplied);
		var spawns = AudioManager.instance.GetComponents<AudioSource>().Where(a => a.clip?.name == "Spawn").ToList();
		Assert.NotEmpty(spawns);
		Assert.All(spawns, spawn =>
		{
			Assert.Equal(1f, spawn.pitch);
			// Every audio source playing the Spawn clip has pitch 1 and 0.35 of the sounds volume.
			Assert.Equal(PlayerData.SoundsVolume * 0.35f, spawn.volume);
		});
	}

	/// <summary>
	/// Counts the engine's running coroutines owned by this AI whose root enumerator's type name
	/// contains FollowPath.
	/// </summary>
	static int PathLoops(AI_Navigation ai)
	{
		var running = (System.Collections.Generic.List<Coroutine>)typeof(Engine).GetField("coroutines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		FieldInfo Field(string name) => typeof(Coroutine).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		return running.Count(c => Field("owner").GetValue(c) == ai && Field("root").GetValue(c).GetType().Name.Contains("FollowPath"));
	}

	[Fact]
	public void AfterATeleportOneLoopFollowsThePath()
	{
		var level = StartAIDuel("teleport");
		var ai = level.opponentDrone.aiNav;
		// JustTeleported must not leave a second loop next to the one already running.
		Until(() => PathLoops(ai) == 1);
		ai.JustTeleported();
		Seconds(1);
		Assert.Equal(1, PathLoops(ai));
	}

	[Fact]
	public void TheAIDropsTheBatteryItWantedOnceItIsTaken()
	{
		var level = StartAIDuel("battery");
		var ai = level.opponentDrone;
		// The AI is set to want battery 0, hooks crate 0, and then the player's drone collects
		// that battery first.
		ai.aiNav.currentBatteryId = 0;
		Engine.Contact(ai.hookScript.gameObject, Child(level.levelCrates[0].gameObject, "hookPoint"), "enter");
		Engine.Contact(level.myDrone.gameObject, level.levelCollectables[0], "enter");
		Seconds(1);
		Assert.Equal(-1, ai.aiNav.currentBatteryId);
	}

	[Fact]
	public void AHealthPowerUpHeldToItsEndAndTakenAgainLeavesTheDuelToItsEnd()
	{
		var level = StartAIDuel("health");
		PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Health, 0);
		// The health power-up is given up to 40 s to run out before it is taken a second time.
		Until(() => !PlayerData.HealthPowerUp.isActive, 40);
		PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Health, 0);
		level.timer = 1;
		Until(() => level.GameOveMenu.activeSelf);
	}
}
