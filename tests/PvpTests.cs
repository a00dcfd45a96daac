/*
 * Plays real duels between the game and an OtherDevice, which acts as a second client on the same
 * duel server through other.stream. StartDuel lets the other device search first, so that it
 * becomes the leader, and this game then follows. The helper answers the readiness handshake and
 * waits until the rules have been applied. The tests then send leader messages such as updates,
 * positions and the end, or read this game's messages with Expect, and check each side's view of
 * the duel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PvpTests : GameTest
{
	/// <summary>The other player searches first (so he leads), this one searches, both get ready and the rules apply.</summary>
	static LevelManagerScript StartDuel(OtherDevice other)
	{
		var menu = Register(NewName("pvp"));
		// The other device's search is in place before this game's, which makes it the leader, as
		// the rules assert below.
		Write(other.stream, NetworkCommand.SetLookingForOpponent, null);
		Write(other.stream, NetworkCommand.FindMatch, new DuelData { opponentName = "rival", isAI = false });
		other.Expect(NetworkCommand.FindMatch);
		menu.ShowMultiPlayerWindow();
		other.Expect(NetworkCommand.StartDuel);
		Until(() => Engine.ActiveScene.StartsWith("PlayScene") && LevelManagerScript.instance != null, 30);
		Until(() => CommunicationScript.instance.isPlayingRightNow);
		// The other device's readiness announces a Rocket at level 1; this game answers with
		// GameRules that mark the other device as leader and remove 3 power-ups.
		Write(other.stream, NetworkCommand.ReadyToPlay, new ReadyToPlayData { myActivatedPowerUps = new Dictionary<byte, byte> { { (byte)PowerUpType.Rocket, 1 } } });
		var rules = (GameRules)other.Expect(NetworkCommand.GameRules).data;
		Assert.True(rules.isLeader);
		Assert.Equal(3, rules.removedPowerUps.Length);
		// The duel is ready only once this game's drone exists and has applied the rules; the
		// tests start from that point.
		Until(() => LevelManagerScript.instance.myDrone != null && LevelManagerScript.instance.myDrone.areGameRulesApplied);
		return LevelManagerScript.instance;
	}

	[Fact]
	public void TheFollowerAppliesTheLeadersRulesClockAndEvents()
	{
		using var other = new OtherDevice(9100, "rival");
		var level = StartDuel(other);
		// As the follower, this game drives the second drone and marks the first one as the
		// Opponent.
		Assert.Same(level.drones[1], level.myDrone);
		Assert.Equal(PlayerType.Opponent, level.opponentDrone.playerType);
		Assert.False(CommunicationScript.instance.isLeader);
		Assert.NotNull(PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Rocket));

		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.RemainingTime, remainingTime = 100 });
		Until(() => level.timer == 100);
		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.CrateDelivered, crateId = 0, crateZoneId = 0, deliveredCrates = 1, sessionPoints = 15 });
		Until(() => level.opponentDrone.deliveredCrates == 1);
		Write(other.stream, NetworkCommand.UpdatePosition, new PositionData { position_x = 3, position_y = 2, rotation = 0 });
		Until(() => Vector2.Distance(level.opponentDrone.transform.position, new Vector2(3, 2)) < 0.1f);
		// After five more seconds without new positions, the opponent must still be at the last
		// position it received.
		Seconds(5);
		Assert.True(Vector2.Distance(level.opponentDrone.transform.position, new Vector2(3, 2)) < 0.1f, level.opponentDrone.transform.position.ToString());
	}

	[Fact]
	public void TheOtherSidesMagnetPullsAnyLivePowerUpAndItsCamouflageHidesItsHook()
	{
		using var other = new OtherDevice(9600, "rival");
		var level = StartDuel(other);
		// Removing the power-up with the lowest id should leave two on the level; the one with the
		// highest id is then reserved by the opponent's magnet and starts moving.
		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.PowerUpCollected, powerUpId = (byte)level.levelPowerUps.Keys.Min() });
		Until(() => level.levelPowerUps.Count == 2);
		int id = level.levelPowerUps.Keys.Max();
		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.ReservePowerUp, powerUpId = (byte)id });
		Until(() => level.levelPowerUps[id].GetComponent<PowerUpScript>().isMoving);

		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.ActivatePowerUp, powerUpType = (byte)PowerUpType.Camouflage, powerUpLevel = 0 });
		Until(() => PowerUpsManager.instance.opponentIsUsingCamouflage);
		Engine.Contact(level.opponentDrone.gameObject, level.levelCrates.Values.First().gameObject, "enter");
		// While the opponent is camouflaged, taking a crate must not show its rope; element 5 of
		// the rope is the one checked.
		Assert.False(level.opponentDrone.ropeScript.ropeElements[5].GetComponent<SpriteRenderer>().enabled);

		// A hit shows the camouflaged drone for a moment; its camouflage ending then leaves it shown.
		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.Hit, damageCoordinate_x = 255, healthOpponent = 9 });
		// The hit alone is expected to end the opponent's camouflage state.
		Until(() => !PowerUpsManager.instance.opponentIsUsingCamouflage);
		Write(other.stream, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.DeactivatePowerUp, powerUpType = (byte)PowerUpType.Camouflage });
		Seconds(1);
		Assert.False(PowerUpsManager.instance.opponentIsUsingCamouflage);
		// The later DeactivatePowerUp must not bring the camouflage back, and the drone's first
		// sprite stays visible.
		Assert.True(level.opponentDrone.droneSpritesParent.GetChild(0).GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void TheLeadersEndShowsTheSameResultFromThisSide()
	{
		using var other = new OtherDevice(9200, "rival");
		var level = StartDuel(other);
		// Only the leader decides the outcome; this game shows the result from the EndDuel it
		// receives and counts one loss.
		Write(other.stream, NetworkCommand.EndDuel, new EndDuelData { type = EndDuelType.TimerEnds, myDeliveredCrates = 0, opponentDeliveredCrates = 2, myHealth = 5, opponentHealth = 5 });
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("You lose", level.txtResolution.text);
		Assert.Equal(1u, PlayerData.Losses);
	}

	[Fact]
	public void WhenTheOtherPlayerDropsThisOneWins()
	{
		// This device is disposed by hand partway through the test, which drops the connection;
		// the game must treat that as a forfeit by the opponent.
		var other = new OtherDevice(9300, "rival");
		var level = StartDuel(other);
		other.Dispose();
		Until(() => level.GameOveMenu.activeSelf);
		Assert.Equal("Your enemy forfeit. You win!", level.txtResolution.text);
		Assert.Equal(1u, PlayerData.Wins);
	}

	[Fact]
	public void AStunTappedOnTheOpponentStunsHimAndTheOtherSideHearsItsUseBeforeItsEnd()
	{
		using var other = new OtherDevice(9400, "rival");
		var level = StartDuel(other);
		PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Stun, 0);
		var target = level.opponentDrone.transform.Find("StuntTarget");
		// A touch at the screen point of the opponent's StuntTarget, held for one frame, fires the
		// stun.
		Input.SetTouch(true, Camera.main.WorldToScreenPoint(target.position));
		Engine.Frame();
		Input.SetTouch(false);
		Assert.True(level.opponentDrone.isStunned);

		// The last charge's use reaches the other side while its Stun is still active there.
		var heard = new List<DuelUpdateContext>();
		// Reads DuelUpdates until a Stun deactivation arrives, keeping only the Stun messages
		// other than activation. Exactly one use followed by one deactivation must be heard, in
		// that order.
		while (!heard.Contains(DuelUpdateContext.DeactivatePowerUp))
		{
			var update = (DuelUpdate)other.Expect(NetworkCommand.DuelUpdate).data;
			if (update.powerUpType == (byte)PowerUpType.Stun && update.context != DuelUpdateContext.ActivatePowerUp) heard.Add(update.context);
		}
		Assert.Equal(new[] { DuelUpdateContext.UsePowerUp, DuelUpdateContext.DeactivatePowerUp }, heard);
	}

	[Fact]
	public void AForfeitCountsAsALossHereAndTellsTheOtherSide()
	{
		using var other = new OtherDevice(9500, "rival");
		var level = StartDuel(other);
		// A forfeit counts as a loss locally at once, and the other device is told that this side
		// is unreachable. The server's count follows later.
		level.OnForfitClicked();
		Assert.Equal(1u, PlayerData.Losses);
		Assert.Equal(EndDuelType.OpponentUnreachable, ((EndDuelData)other.Expect(NetworkCommand.EndDuel).data).type);
		var me = Server.Players.ByName(PlayerData.MyName);
		Until(() => me.Losses == 1);
	}
}
