// Stand-in for the game's server (a game's server is not rebuilt): one program holding the web API
// that WebCommunication calls and the TCP duel server that CommunicationScript talks to, over the
// players it keeps in memory or in a data file, with AI players seeded from ai_players.txt.
//   dotnet run --project stubs/GameServer -- --http 127.0.0.1:8080 --tcp 127.0.0.1 [--data FILE] [--version N]
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		public Players Players { get; }
		public WebApi Web { get; }
		public DuelServer Duels { get; }

		public Server(string http, string tcpHost, string dataFile = null)
		{
			Players = new Players(dataFile, Path.Combine(AppContext.BaseDirectory, "ai_players.txt"));
			Duels = new DuelServer(Players, IPAddress.Parse(tcpHost));
			Web = new WebApi(Players, Duels, "http://" + http + "/", tcpHost);
		}

		public Server Start()
		{
			Duels.Start();
			Web.Start();
			return this;
		}

		public void Dispose()
		{
			Web.Stop();
			Duels.Stop();
		}

		public static void Main(string[] args)
		{
			string http = "127.0.0.1:8080", tcp = "127.0.0.1", data = null;
			string version = "9";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--http") http = args[i + 1];
				else if (args[i] == "--tcp") tcp = args[i + 1];
				else if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--version") version = args[i + 1];
			}
			var server = new Server(http, tcp, data).Start();
			server.Web.Version = version;
			Console.WriteLine("Game server: web http://{0}/, duels {1}:{2}", http, tcp, DuelServer.Port);
			var quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			server.Dispose();
		}
	}
}
