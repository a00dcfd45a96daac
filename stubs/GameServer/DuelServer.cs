// Part of the stand-in for the game's server: the TCP duel server on port 10343. Frames are the
// game's own (RawNetworkData, SerializationUtillity and its payload classes); it logs players in,
// pairs searching players or offers an AI duel, starts duels with GameRules, relays what the two
// sides send each other, routes challenges and stores the stats it is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class DuelServer
	{
		public const int Port = 10343;
		/// <summary>The protocol version it takes, the game's own unless set otherwise.</summary>
		public ushort Version = SerializationUtillity.version;

		enum State { Idle, Searching, Available, InDuel }

		class Client
		{
			public TcpClient socket;
			public NetworkStream stream;
			public ConnectData info;
			public State state;
			public Duel duel;
			public Dictionary<byte, byte> powerUps;
			public byte droneIndex, bodyIndex, baseIndex;
			public uint challenger;
		}

		class Duel
		{
			public Client a, b;
			public byte[] removedPowerUps;
			public bool ended;
			public Client Other(Client c) => c == a ? b : a;
		}

		readonly Players players;
		readonly TcpListener listener;
		readonly List<Client> clients = new List<Client>();
		readonly System.Random random = new System.Random();
		volatile bool running;

		public DuelServer(Players players, IPAddress address)
		{
			this.players = players;
			listener = new TcpListener(address, Port);
		}

		public void Start()
		{
			running = true;
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			running = false;
			listener.Stop();
			lock (clients) foreach (var c in clients.ToList()) c.socket.Close();
		}

		public bool IsOnline(uint id) { lock (clients) return clients.Any(c => c.info != null && c.info.id == id); }

		void Accept()
		{
			while (running)
			{
				TcpClient socket;
				try { socket = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				var client = new Client { socket = socket, stream = socket.GetStream() };
				lock (clients) clients.Add(client);
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		void Serve(Client client)
		{
			try
			{
				while (running)
				{
					if (!client.stream.DataAvailable)
					{
						if (client.socket.Client.Poll(0, SelectMode.SelectRead) && client.socket.Available == 0) break;
						Thread.Sleep(2);
						continue;
					}
					var frame = new RawNetworkData();
					frame.DeserializeClass(client.stream);
					lock (clients) Handle(client, frame.networkCommand, frame.data);
				}
			}
			catch (Exception e) { Console.WriteLine("client dropped: " + e.Message); }
			lock (clients)
			{
				clients.Remove(client);
				if (client.duel != null && !client.duel.ended)
				{
					client.duel.ended = true;
					var other = client.duel.Other(client);
					Send(other, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.OpponentUnreachable });
					other.duel = null; other.state = State.Idle;
				}
			}
			client.socket.Close();
		}

		static void Send(Client to, NetworkCommand cmd, ISerializable data)
		{
			var frame = new RawNetworkData();
			frame.SetCommand(cmd);
			frame.data = data;
			if (data == null) frame.dataInfo = 0xFF;
			byte[] bytes = frame.SerializeClass();
			try { lock (to.stream) to.stream.Write(bytes, 0, bytes.Length); }
			catch (Exception e) { Console.WriteLine("send failed: " + e.Message); }
		}

		Client Find(uint id) => clients.FirstOrDefault(c => c.info != null && c.info.id == id);

		void Handle(Client c, NetworkCommand cmd, ISerializable data)
		{
			switch (cmd)
			{
				case NetworkCommand.Connect:
					var connect = (ConnectData)data;
					connect.isConnected = connect.version == Version;
					Send(c, NetworkCommand.Connect, connect);
					if (!connect.isConnected) return;
					c.info = connect;
					lock (players.Lock)
					{
						var p = players.ById(connect.id);
						if (p != null) { c.droneIndex = p.DroneIndex; c.bodyIndex = p.BodyIndex; c.baseIndex = p.BaseIndex; }
					}
					break;
				case NetworkCommand.SetLookingForOpponent:
					if (c.state != State.InDuel) c.state = State.Searching;
					break;
				case NetworkCommand.SetAvailableToChallenge:
					if (c.state != State.InDuel) c.state = State.Available;
					break;
				case NetworkCommand.FindMatch:
					FindMatch(c, (DuelData)data);
					break;
				case NetworkCommand.ReadyToPlay:
					c.powerUps = ((ReadyToPlayData)data).myActivatedPowerUps;
					var duel = c.duel;
					if (duel != null && duel.a.powerUps != null && duel.b.powerUps != null)
					{
						Send(duel.a, NetworkCommand.GameRules, new GameRules { myDrone = 0, isLeader = true, opponentActivatedPowerUps = duel.b.powerUps, removedPowerUps = duel.removedPowerUps });
						Send(duel.b, NetworkCommand.GameRules, new GameRules { myDrone = 1, isLeader = false, opponentActivatedPowerUps = duel.a.powerUps, removedPowerUps = duel.removedPowerUps });
					}
					break;
				case NetworkCommand.UpdatePosition:
				case NetworkCommand.DuelUpdate:
				case NetworkCommand.EndDuel:
					if (c.duel == null) return;
					Send(c.duel.Other(c), cmd, data);
					if (cmd == NetworkCommand.EndDuel) EndDuel(c.duel);
					break;
				case NetworkCommand.FacebookOnlineCheck:
					var ids = ((FacebookIdsInfo)data).gameIds;
					Send(c, cmd, new FacebookIdsInfo { gameIds = ids, results = ids.Select(id => Find(id) != null).ToArray() });
					break;
				case NetworkCommand.ChallengePlayer:
					var target = Find(((ChallengeInfo)data).playerId);
					if (target == null) Send(c, NetworkCommand.NotOnlineChallengePlayer, data);
					else if (target.state == State.InDuel) Send(c, NetworkCommand.UccupiedChallengePlayer, data);
					else
					{
						target.challenger = c.info.id;
						Send(target, NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = c.info.id, playerName = c.info.name });
					}
					break;
				case NetworkCommand.ConfirmChallengePlayer:
				case NetworkCommand.DeclineChallengePlayer:
					var challenger = Find(((ChallengeInfo)data).playerId);
					if (challenger == null || c.challenger != challenger.info.id) return;
					c.challenger = 0;
					if (cmd == NetworkCommand.DeclineChallengePlayer) Send(challenger, cmd, new ChallengeInfo { playerId = c.info.id, playerName = c.info.name });
					else if (challenger.state != State.InDuel) StartDuel(challenger, c, true);
					break;
				case NetworkCommand.PlayerDataUpdate:
					var update = (PlayerDataUpdate)data;
					c.droneIndex = update.droneIndex; c.bodyIndex = update.bodyIndex; c.baseIndex = update.baseIndex;
					c.info.rank = update.rank; c.info.wins = update.wins; c.info.losses = update.losses; c.info.mapId = update.mapId;
					lock (players.Lock)
					{
						var p = players.ById(c.info.id);
						if (p == null || p.IsAI) return;
						p.Rank = update.rank; p.Points = update.points; p.Wins = update.wins; p.Losses = update.losses; p.MapId = update.mapId;
						p.DroneIndex = update.droneIndex; p.BodyIndex = update.bodyIndex; p.BaseIndex = update.baseIndex;
						p.HighestRank = Math.Max(p.HighestRank, p.Rank);
						players.Save();
					}
					break;
				case NetworkCommand.AI_PlayerDataUpdate:
					var ai = (AI_PlayerDataUpdate)data;
					lock (players.Lock)
					{
						var p = players.ById(ai.id);
						if (p == null || !p.IsAI) return;
						p.Rank = ai.rank; p.Wins = ai.wins; p.Losses = ai.losses;
						p.HighestRank = Math.Max(p.HighestRank, p.Rank);
						players.Save();
					}
					break;
			}
		}

		/// <summary>Pairs the asker with another searching player, or offers an AI duel when asked; else answers that nobody is found.</summary>
		void FindMatch(Client c, DuelData ask)
		{
			if (c.info == null || c.state == State.InDuel) return;
			c.state = State.Searching;
			var other = clients.FirstOrDefault(o => o != c && o.info != null && o.state == State.Searching);
			if (other != null) { StartDuel(other, c, false); return; }
			if (!ask.isAI) { Send(c, NetworkCommand.FindMatch, null); return; }
			Player ai;
			lock (players.Lock) ai = players.All.Where(p => p.IsAI).OrderBy(p => Math.Abs((long)p.Rank - c.info.rank)).FirstOrDefault();
			if (ai == null) { Send(c, NetworkCommand.FindMatch, null); return; }
			c.state = State.Idle;
			Send(c, NetworkCommand.FindMatch, new DuelData
			{
				opponentId = ai.Id, opponentName = ai.Name, opponentRank = ai.Rank, opponentWins = ai.Wins, opponentLosses = ai.Losses,
				isAI = true, mapID = c.info.mapId
			});
		}

		void StartDuel(Client a, Client b, bool isChallenge)
		{
			var duel = new Duel { a = a, b = b, removedPowerUps = Enumerable.Range(0, 6).OrderBy(_ => random.Next()).Take(3).Select(i => (byte)i).ToArray() };
			byte map = Math.Min(a.info.mapId, b.info.mapId);
			foreach (var (me, them) in new[] { (a, b), (b, a) })
			{
				me.duel = duel; me.state = State.InDuel; me.powerUps = null;
				Send(me, NetworkCommand.StartDuel, new DuelData
				{
					opponentId = them.info.id, opponentName = them.info.name, opponentRank = them.info.rank, opponentWins = them.info.wins, opponentLosses = them.info.losses,
					opponentDroneIndex = them.droneIndex, opponentBodyIndex = them.bodyIndex, opponentBaseIndex = them.baseIndex, mapID = map, isChallenge = isChallenge
				});
			}
		}

		static void EndDuel(Duel duel)
		{
			duel.ended = true;
			foreach (var c in new[] { duel.a, duel.b }) { c.duel = null; c.state = State.Idle; }
		}
	}
}
