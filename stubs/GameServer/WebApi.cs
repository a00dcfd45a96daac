// Part of the stand-in for the game's server: the web API that WebCommunication and the splash
// call, answering form POSTs in the formats that the game's callers parse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GameServer
{
	public class WebApi
	{
		readonly Players players;
		readonly DuelServer duels;
		readonly HttpListener listener = new HttpListener();
		readonly string tcpHost;
		/// <summary>What version.php answers.</summary>
		public string Version = "9";

		public WebApi(Players players, DuelServer duels, string prefix, string tcpHost)
		{
			this.players = players; this.duels = duels; this.tcpHost = tcpHost;
			listener.Prefixes.Add(prefix);
		}

		public void Start()
		{
			listener.Start();
			listener.BeginGetContext(OnRequest, null);
		}
		public void Stop() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

		void OnRequest(IAsyncResult ar)
		{
			HttpListenerContext context;
			try { context = listener.EndGetContext(ar); listener.BeginGetContext(OnRequest, null); }
			catch (Exception) { return; }
			string reply;
			try
			{
				var form = ReadForm(context.Request);
				lock (players.Lock) reply = Answer(context.Request.Url.AbsolutePath.Split('/').Last(), form);
			}
			catch (Exception e) { reply = "error " + e.Message; context.Response.StatusCode = 500; }
			byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			var form = new Dictionary<string, string>();
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			foreach (var pair in (body + "&" + request.Url.Query.TrimStart('?')).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				var kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			return form;
		}

		static uint U(Dictionary<string, string> f, string key) => f.TryGetValue(key, out var v) && uint.TryParse(v, out var n) ? n : 0;
		static string S(Dictionary<string, string> f, string key) => f.TryGetValue(key, out var v) ? v : "";

		/// <summary>The player that the form's name and password name, or null.</summary>
		Player Owner(Dictionary<string, string> f)
		{
			var p = players.ByName(S(f, "name"));
			return p != null && !p.IsAI && p.Password == S(f, "password") ? p : null;
		}

		public string Answer(string page, Dictionary<string, string> f)
		{
			Player p;
			switch (page)
			{
				case "version.php":
					return Version;
				case "register.php":
					if (S(f, "name").Length == 0 || players.ByName(S(f, "name")) != null) return "-1";
					p = new Player { Name = S(f, "name"), Password = S(f, "password"), ChestOpensAt = Players.Now };
					SetStats(p, f);
					return players.Add(p).Id.ToString();
				case "login.php":
					p = players.ByName(S(f, "name"));
					if (p == null || p.IsAI) return "2";
					if (p.Password != S(f, "password")) return "1";
					var fields = new List<object> { p.Rank, p.Points, p.Bolts, p.Nuts, p.Propellers, p.Wins, p.Losses, p.Id };
					fields.AddRange(p.PowerUps.Split('_'));
					fields.AddRange(new object[] { p.DailyRank, p.DailyReward, Players.SecondsToNextDay, Math.Max(0, p.ChestOpensAt - Players.Now), p.SuddenWins, p.SuddenLosses, p.HighestRank, p.MapId });
					p.DailyReward = 0;
					players.Save();
					return string.Join("_", fields);
				case "stats.php":
					if ((p = Owner(f)) == null) return "1";
					SetStats(p, f);
					p.SuddenWins = U(f, "sudden_wins"); p.SuddenLosses = U(f, "sudden_losses");
					p.HighestRank = Math.Max(Math.Max(p.HighestRank, U(f, "highest_rank")), p.Rank);
					players.Save();
					return "0";
				case "ai_stats.php":
					p = players.ById(U(f, "id"));
					if (p == null || !p.IsAI) return "1";
					p.Rank = U(f, "rank"); p.Wins = U(f, "wins"); p.Losses = U(f, "losses");
					p.HighestRank = Math.Max(p.HighestRank, p.Rank);
					players.Save();
					return "0";
				case "save_drone_progress.php":
					if ((p = Owner(f)) == null) return "1";
					p.Drones = S(f, "drones"); p.Bodies = S(f, "bodies"); p.Bases = S(f, "bases");
					players.Save();
					return "0";
				case "drone_progress.php":
					if ((p = Owner(f)) == null || p.Drones.Length == 0) return "";
					return p.Drones + "|" + p.Bodies + "|" + p.Bases;
				case "highscore.php":
					return string.Join("\n", players.All.OrderByDescending(x => x.Rank).Take(50)
						.Select(x => string.Join("\t", x.Name, x.Wins, x.Losses, x.Rank, x.Id)));
				case "daily_ranklist.php":
					return string.Join("\n", players.All.Where(x => x.DailyRank > 0).OrderByDescending(x => x.DailyRank).Take(50)
						.Select(x => string.Join("\t", x.Name, x.DailyRank, x.Id)));
				case "daily_ranklist_prizes.php":
					return string.Join("_", Players.DailyPrizes);
				case "check_daily_rank_reward.php":
					p = players.ByName(S(f, "name"));
					if (p == null) return "-2";
					int amount = p.DailyReward;
					p.DailyReward = 0;
					players.Save();
					return amount + "_" + Players.SecondsToNextDay;
				case "chest_remaining_time.php":
					p = players.ByName(S(f, "name"));
					return p == null ? "0" : Math.Max(0, p.ChestOpensAt - Players.Now).ToString();
				case "update_chest_time.php":
					p = players.ByName(S(f, "name"));
					if (p == null) return "1";
					p.ChestOpensAt = Players.Now + Players.ChestSeconds;
					players.Save();
					return "0";
				case "player_profile.php":
					p = players.ByName(S(f, "player_name"));
					if (p == null) return "";
					return string.Join("_", p.Id, p.Rank, Math.Max(p.HighestRank, p.Rank), p.Wins, p.Losses, p.SuddenWins, p.SuddenLosses,
						p.IsAI ? 1 : 0, p.MapId, p.DroneIndex, string.Format("1-{0}-{1}", p.BodyIndex, p.BaseIndex));
				case "server_hosts.php":
					return tcpHost;
				case "country.php":
					return "Local";
				case "register_facebook_id.php":
					if ((p = Owner(f)) == null) return "1";
					p.FbId = S(f, "fb_id");
					players.Save();
					return "0";
				case "facebook_crosscheck.php":
					var ids = new HashSet<string>(S(f, "fb_ids").Split('_', StringSplitOptions.RemoveEmptyEntries));
					var found = players.All.Where(x => x.FbId != "0" && ids.Contains(x.FbId)).Select(x => string.Join("_", x.Id, x.Rank, x.FbId, x.Name)).ToList();
					return found.Count == 0 ? "0" : string.Join("=", found);
			}
			return "unknown request";
		}

		static void SetStats(Player p, Dictionary<string, string> f)
		{
			p.Rank = U(f, "rank"); p.Points = U(f, "points"); p.Bolts = U(f, "bolts"); p.Nuts = U(f, "nuts");
			p.Propellers = U(f, "propellers"); p.Wins = U(f, "wins"); p.Losses = U(f, "losses");
			p.DailyRank = U(f, "dailyrank"); p.MapId = (byte)U(f, "map_id");
			if (S(f, "powerups").Split('_').Length == 16) p.PowerUps = S(f, "powerups");
			p.HighestRank = Math.Max(p.HighestRank, p.Rank);
		}
	}
}
