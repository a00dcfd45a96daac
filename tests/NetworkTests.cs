/*
 * Covers the game's network layer. One test round-trips every payload through Write and Read over
 * a loopback TCP pair and compares the results field by field with reflection. Others run the game
 * against the duel server with a changed protocol version, and against a test-owned Arena listener
 * that stalls, stops mid-frame or drops the connection. The last one searches alone and gets
 * matched with an AI. Arena stops Server.Duels and takes its port, and it must be disposed so that
 * Server.Duels is started again for later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
	/// <summary>
	/// Port 0 lets the system choose a free port. The listener is stopped once the single
	/// connection is accepted, and the returned action closes both ends.
	/// </summary>
	static (NetworkStream, NetworkStream, Action) Pair()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var a = new TcpClient();
		a.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
		var b = listener.AcceptTcpClient();
		listener.Stop();
		return (a.GetStream(), b.GetStream(), () => { a.Close(); b.Close(); });
	}

	/// <summary>
	/// Compares every public field by reflection. Dictionaries are checked first, because they are
	/// also enumerable, and compared as sequences of entries. MovingCrateInfo lists are compared by
	/// their four fields as tuples. Other collections are compared element by element, and strings
	/// as whole values, not as sequences of characters.
	/// </summary>
	static void AssertSame(object expected, object actual)
	{
		Assert.Equal(expected.GetType(), actual.GetType());
		foreach (var f in expected.GetType().GetFields())
		{
			object e = f.GetValue(expected), a = f.GetValue(actual);
			if (e is IDictionary de) Assert.Equal(de.Cast<object>(), ((IDictionary)a).Cast<object>());
			else if (e is IEnumerable<MovingCrateInfo> crates) Assert.Equal(crates.Select(c => (c.crateId, c.coordinateX, c.coordinateY, c.rotation)), ((IEnumerable<MovingCrateInfo>)a).Select(c => (c.crateId, c.coordinateX, c.coordinateY, c.rotation)));
			else if (e is IEnumerable ee && !(e is string)) Assert.Equal(ee.Cast<object>(), ((IEnumerable)a).Cast<object>());
			else Assert.Equal(e, a);
		}
	}

	[Fact]
	public void EveryPayloadTheGameSendsReadsBackTheSame()
	{
		// Every field of DuelUpdate is filled, including 15 moving crates, so that a field the
		// writer or reader skips shows up as a mismatch.
		var fullUpdate = new DuelUpdate
		{
			context = DuelUpdateContext.MoveCrate, remainingTime = 99, healthOpponent = 4, healthMe = 7, crateId = 3, crateZoneId = 1, deliveredCrates = 2,
			sessionPoints = 250, goodId = 9, powerUpType = (byte)PowerUpType.MachineGun, powerUpLevel = 4, powerUpId = 5,
			damageCoordinate_x = 1.5f, damageCoordinate_y = -2.25f, crateCoordinates_x = 3, crateCoordinates_y = 4, powerUpCoordinate_x = -5,
			powerUpCoordinate_y = 6, portalDestinationX = 7.5f, portalDestinationY = -8, rotatingPlatformRotation = 45, rocketId = 65000,
			movingCrates = Enumerable.Range(0, 15).Select(i => new MovingCrateInfo { crateId = (byte)i, coordinateX = i, coordinateY = -i, rotation = i * 3 }).ToList()
		};
		// FacebookIdsInfo appears twice, once with an empty results array and once with 50
		// results. The decline case uses an empty name, so empty arrays and empty strings are
		// covered too.
		var cases = new (NetworkCommand, ISerializable)[]
		{
			(NetworkCommand.Connect, new ConnectData { name = "twelve_chars", id = 77, scores = 5, rank = 300, wins = 4, losses = 2, mapId = 3, isConnected = true, droneIndex = 15, bodyIndex = 35, baseIndex = 20, version = 1 }),
			(NetworkCommand.StartDuel, new DuelData { opponentId = 8, opponentName = "Raven", opponentRank = 520, opponentWins = 70, opponentLosses = 41, isAI = true, opponentDroneIndex = 2, opponentBodyIndex = 3, opponentBaseIndex = 4, mapID = 1, isChallenge = true }),
			(NetworkCommand.UpdatePosition, new PositionData { rotation = 12.5f, position_x = -3, position_y = 4 }),
			(NetworkCommand.ReadyToPlay, new ReadyToPlayData { myActivatedPowerUps = new Dictionary<byte, byte> { { 2, 3 }, { 9, 1 } } }),
			(NetworkCommand.GameRules, new GameRules { myDrone = 1, isLeader = false, opponentActivatedPowerUps = new Dictionary<byte, byte> { { 0, 5 } }, removedPowerUps = new byte[] { 1, 4, 5 } }),
			(NetworkCommand.DuelUpdate, fullUpdate),
			(NetworkCommand.EndDuel, new EndDuelData { type = EndDuelType.SuddenDeathLoose, myDeliveredCrates = 3, opponentDeliveredCrates = 1, myHealth = 9, opponentHealth = 0 }),
			(NetworkCommand.PlayerDataUpdate, new PlayerDataUpdate { rank = 1000, points = 123456, wins = 50, losses = 60, mapId = 2, droneIndex = 7, bodyIndex = 30, baseIndex = 29 }),
			(NetworkCommand.AI_PlayerDataUpdate, new AI_PlayerDataUpdate { id = 3, points = 0, rank = 130, losses = 10, wins = 12 }),
			(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = Enumerable.Range(1, 50).Select(i => (uint)i).ToArray(), results = new bool[0] }),
			(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = Enumerable.Range(1, 50).Select(i => (uint)i).ToArray(), results = Enumerable.Range(0, 50).Select(i => i % 3 == 0).ToArray() }),
			(NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = 12, playerName = "alice" }),
			(NetworkCommand.DeclineChallengePlayer, new ChallengeInfo { playerId = 12, playerName = "" }),
		};
		var (client, server, close) = Pair();
		try
		{
			// All cases share one connection in order, so each frame also has to leave the stream
			// positioned at the start of the next one.
			foreach (var (cmd, data) in cases)
			{
				Write(client, cmd, data);
				var frame = Read(server);
				Assert.Equal(cmd, frame.networkCommand);
				AssertSame(data, frame.data);
			}
			// A command sent with no payload must read back with null data.
			Write(client, NetworkCommand.SetLookingForOpponent, null);
			var empty = Read(server);
			Assert.Equal(NetworkCommand.SetLookingForOpponent, empty.networkCommand);
			Assert.Null(empty.data);
		}
		finally { close(); }
	}

	[Fact]
	public void AGameOfAnotherProtocolVersionIsToldToUpdate()
	{
		// Raising the server's version makes it differ from the game's; the finally block restores
		// it so that later tests connect normally.
		Server.Duels.Version++;
		try
		{
			SendRegistration(NewName("old"));
			Until(() => CommunicationScript.instance.txtStatus.text.StartsWith("You must update"));
			Assert.False(CommunicationScript.instance.isLoggedIn);
		}
		finally { Server.Duels.Version--; }
	}

	/// <summary>A duel server of the test's own in place of the server stand-in's while it lasts.</summary>
	sealed class Arena : IDisposable
	{
		public readonly TcpListener listener = new TcpListener(IPAddress.Loopback, GameServer.DuelServer.Port);
		/// <summary>
		/// Server.Duels is stopped first so that this listener can bind its port; Dispose reverses
		/// both steps in the opposite order.
		/// </summary>
		public Arena(int backlog) { Server.Duels.Stop(); listener.Start(backlog); }
		public void Dispose() { listener.Stop(); Server.Duels.Start(); }

		/// <summary>A new player registers, and the arena takes his connection and its Connect frame.</summary>
		public (MenuSceneScript, TcpClient) Meet()
		{
			var menu = SendRegistration(NewName("arena"));
			// Registration makes the game connect; Pending is polled until that connection waits,
			// and then the Connect frame it sends first is read.
			Until(() => listener.Pending());
			var peer = listener.AcceptTcpClient();
			Assert.Equal(NetworkCommand.Connect, Read(peer.GetStream()).networkCommand);
			return (menu, peer);
		}
	}

	[Fact]
	public void AnArenaThatNeverAnswersIsShownUnreachableAndTheWindowCanBeClosed()
	{
		// A backlog of 0, with one client queued ahead and never accepted, leaves the game's own
		// connection attempt without an answer.
		using var arena = new Arena(0);
		using var queued = new TcpClient();
		queued.Connect(IPAddress.Loopback, GameServer.DuelServer.Port);
		var menu = SendRegistration(NewName("stall"));
		Until(() => CommunicationScript.instance.txtStatus.text == "Arena unreachable");
		// The close button stays usable after the failure, so the window can still be left.
		Assert.True(menu.btnCloseMultiplayer.interactable);
	}

	[Fact]
	public void AnArenaThatStopsMidFrameIsLeftWithItsSocketClosed()
	{
		using var arena = new Arena(5);
		var (menu, peer) = arena.Meet();
		using (peer)
		{
			// Only two bytes are sent, 20 and the Message command, and nothing follows them, so
			// the game's reader is left inside an unfinished frame.
			peer.GetStream().Write(new byte[] { 20, (byte)NetworkCommand.Message }, 0, 2);
			// The wait runs on another task with a 25 s limit, so a game that hangs inside the
			// frame fails with the message instead of blocking the test.
			var frames = System.Threading.Tasks.Task.Run(() => Until(() => !CommunicationScript.instance.isRunning));
			Assert.True(frames.Wait(TimeSpan.FromSeconds(25)), "the game stopped in the frame");
			Assert.Equal("Arena unreachable", CommunicationScript.instance.txtStatus.text);
			peer.ReceiveTimeout = 5000;
			// A read that returns 0 bytes means the game closed its end; the 5 s timeout keeps the
			// read from waiting forever.
			Assert.Equal(0, peer.GetStream().Read(new byte[16], 0, 16));
		}
	}

	[Fact]
	public void AnArenaLostWhileSearchingIsShownUnreachable()
	{
		using var arena = new Arena(5);
		var (menu, peer) = arena.Meet();
		// Answering the Connect frame is what logs the game in, which the test waits for before it
		// drops the connection.
		Write(peer.GetStream(), NetworkCommand.Connect, new ConnectData { name = "", isConnected = true });
		Until(() => CommunicationScript.instance.isLoggedIn);
		// A linger time of 0 makes Close reset the connection at once instead of ending it in an
		// orderly way.
		peer.LingerState = new LingerOption(true, 0);
		peer.Close();
		menu.ShowMultiPlayerWindow();
		Until(() => CommunicationScript.instance.txtStatus.text == "Arena unreachable");
		Assert.False(CommunicationScript.instance.isLoggedIn);
	}

	[Fact]
	public void SearchingAloneGetsAnAIDuelNearTheRank()
	{
		var menu = Register(NewName("ai"));
		PlayerData.Rank = 250;
		// The rank of 250 is sent to the server before the search, so the AI opponent is picked
		// near it: Falcon with rank 260.
		CommunicationScript.UpdatePlayerStats();
		CommunicationScript.instance.OnFindMatch(true);
		Until(() => PlayerData.OpponentName == "Falcon");
		Assert.Equal(260u, PlayerData.OpponentRank);
		Assert.Equal("Falcon", menu.txtMultiplayerOpponentName.text);
		Assert.True(CommunicationScript.instance.isLoadingSceneToPlayWithAI);
	}
}
