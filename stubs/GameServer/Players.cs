// Part of the stand-in for the game's server: the players it keeps, in memory or in a data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public class Player
	{
		public uint Id;
		public string Name, Password;
		public bool IsAI;
		public uint Rank, Points, Bolts, Nuts, Propellers, Wins, Losses, DailyRank, HighestRank, SuddenWins, SuddenLosses;
		public byte MapId, DroneIndex, BodyIndex, BaseIndex;
		public string PowerUps = string.Join("_", Enumerable.Repeat("0", 16));
		public int DailyReward;
		public long ChestOpensAt;
		public string Drones = "", Bodies = "", Bases = "";
		public string FbId = "0";
	}

	/// <summary>The players, saved to the data file (when one is given) after every change.</summary>
	public class Players
	{
		public static readonly int[] DailyPrizes = { 5000, 3000, 1000 };
		public const long ChestSeconds = 4 * 3600;

		class Saved { public List<Player> Players = new List<Player>(); public long Day; }

		readonly string dataFile;
		readonly Saved saved;
		public readonly object Lock = new object();

		public Players(string dataFile, string aiFile)
		{
			this.dataFile = dataFile;
			saved = dataFile != null && File.Exists(dataFile)
				? JsonSerializer.Deserialize<Saved>(File.ReadAllText(dataFile), Options)
				: new Saved { Day = Today };
			if (saved.Players.Count == 0 && aiFile != null && File.Exists(aiFile))
				foreach (var line in File.ReadAllLines(aiFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
				{
					var f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Add(new Player { Name = f[0], IsAI = true, Rank = uint.Parse(f[1]), Wins = uint.Parse(f[2]), Losses = uint.Parse(f[3]), HighestRank = uint.Parse(f[1]) });
				}
		}

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
		public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		static long Today => Now / 86400;
		public static long SecondsToNextDay => 86400 - Now % 86400;

		public IEnumerable<Player> All { get { NewDay(); return saved.Players; } }
		public Player ByName(string name) => All.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
		public Player ById(uint id) => All.FirstOrDefault(p => p.Id == id);

		public Player Add(Player player)
		{
			player.Id = saved.Players.Count == 0 ? 1 : saved.Players.Max(p => p.Id) + 1;
			saved.Players.Add(player);
			Save();
			return player;
		}

		/// <summary>At the first request of a new day the three best daily ranks win the prizes, and the daily ranks start again.</summary>
		void NewDay()
		{
			if (saved.Day == Today) return;
			saved.Day = Today;
			var best = saved.Players.Where(p => p.DailyRank > 0).OrderByDescending(p => p.DailyRank).Take(DailyPrizes.Length).ToList();
			for (int i = 0; i < best.Count; i++) best[i].DailyReward += DailyPrizes[i];
			foreach (var p in saved.Players) p.DailyRank = 0;
			Save();
		}

		public void Save()
		{
			if (dataFile != null) File.WriteAllText(dataFile, JsonSerializer.Serialize(saved, Options));
		}
	}
}
