using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A test of the whole game: one server stand-in for the run, the game's static state as at a
/// fresh start, the start's scene builders, and frames paced so that replies can arrive.
/// </summary>
public abstract class GameTest : EngineTest
{
	public const string Url = "http://127.0.0.1:18080/";
	static readonly Lazy<GameServer.Server> shared = new Lazy<GameServer.Server>(() => new GameServer.Server("127.0.0.1:18080", "127.0.0.1").Start());
	protected static GameServer.Server Server => shared.Value;
	static int names;

	protected GameTest()
	{
		_ = Server;
		Mixpanel.Sent.Clear();
		FreshStatics();
		Scenes.Register(Url);
	}

	static readonly List<(FieldInfo field, object value)> pristine = Snapshot();

	static List<(FieldInfo, object)> Snapshot()
	{
		var list = new List<(FieldInfo, object)>();
		foreach (var type in typeof(MenuSceneScript).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
				list.Add((f, Copy(f.GetValue(null))));
		}
		return list;
	}

	static object Copy(object value) =>
		value is Array a ? a.Clone()
		: value is IList list && value.GetType().IsGenericType ? Fill((IList)Activator.CreateInstance(value.GetType()), list)
		: value is IDictionary d && value.GetType().IsGenericType ? Fill((IDictionary)Activator.CreateInstance(value.GetType()), d)
		: value;
	static IList Fill(IList to, IList from) { foreach (var e in from) to.Add(e); return to; }
	static IDictionary Fill(IDictionary to, IDictionary from) { foreach (DictionaryEntry e in from) to.Add(e.Key, e.Value); return to; }

	/// <summary>The game's static fields as at a fresh start of the app.</summary>
	static void FreshStatics()
	{
		foreach (var (field, value) in pristine) field.SetValue(null, Copy(value));
	}

	/// <summary>A name that no other test registers.</summary>
	protected static string NewName(string prefix) => prefix.Substring(0, Math.Min(prefix.Length, 6)) + Interlocked.Increment(ref names) + (Environment.ProcessId % 1000);

	/// <summary>A player past the tutorial, on a new device.</summary>
	protected static void PastTutorial()
	{
		PlayerPrefs.SetInt("PlayerPrefsVersion", 1);
		PlayerPrefs.SetInt("TutorialState", 4);
	}

	/// <summary>Runs frames until the condition holds or 20 seconds of real time pass.</summary>
	protected static void Until(Func<bool> condition, int seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < seconds) { Engine.Frame(); Thread.Sleep(1); }
		Assert.True(condition(), "not reached in " + seconds + " s; errors: " + string.Join(" | ", Engine.Errors.Select(e => e.Message + " " + string.Join(" <- ", (e.StackTrace ?? "").Split('\n').Take(3).Select(l => l.Trim()))).Distinct().Take(4)));
	}

	protected static void Seconds(float s) { for (int i = 0; i < s * 60; i++) { Engine.Frame(); Thread.Sleep(1); } }

	/// <summary>Starts the game and waits for the menu's splash to end.</summary>
	protected static MenuSceneScript StartToMenu()
	{
		Engine.LoadScene("Splash");
		Until(() => Engine.ActiveScene == "MenuScene" && Object.FindObjectOfType<MenuSceneScript>() != null);
		var menu = Object.FindObjectOfType<MenuSceneScript>();
		Until(() => !menu.splashScreen.activeSelf);
		return menu;
	}

	/// <summary>A new player past the tutorial sends his registration, which goes on to connect him to the duel server.</summary>
	protected static MenuSceneScript SendRegistration(string name, string password = "")
	{
		PastTutorial();
		var menu = StartToMenu();
		menu.txtRegisterNickname.text = name;
		menu.txtRegisterPassword.text = password;
		menu.OnRegister();
		return menu;
	}

	protected static MenuSceneScript Register(string name, string password = "")
	{
		var menu = SendRegistration(name, password);
		Until(() => CommunicationScript.instance.isLoggedIn);
		// What the connection sends when it opens reaches the server first.
		Seconds(0.5f);
		return menu;
	}

	/// <summary>Searches from the menu, gets an AI duel and waits until its rules apply.</summary>
	protected static LevelManagerScript StartAIDuel(string prefix)
	{
		var menu = Register(NewName(prefix));
		menu.ShowMultiPlayerWindow();
		Until(() => LevelManagerScript.instance != null && LevelManagerScript.instance.myDrone != null && LevelManagerScript.instance.myDrone.areGameRulesApplied, 40);
		Engine.Frame();
		return LevelManagerScript.instance;
	}

	/// <summary>The player's acts as the start's commands (README).</summary>
	protected static void Play(params string[] lines)
	{
		var player = new Commands(frames => Seconds(frames / 60f));
		foreach (var line in lines) player.Run(line);
	}

	/// <summary>The app quits (closing its connection) before the engine is cleared.</summary>
	public override void Dispose()
	{
		Engine.Quit();
		base.Dispose();
	}

	/// <summary>The app starts again on the same device (the prefs stay).</summary>
	protected static void Restart()
	{
		Engine.Quit();
		Engine.Reset();
		FreshStatics();
	}

	protected static void Write(System.Net.Sockets.NetworkStream to, NetworkCommand cmd, ISerializable data)
	{
		var frame = new RawNetworkData();
		frame.SetCommand(cmd);
		frame.data = data;
		if (data == null) frame.dataInfo = 0xFF;
		byte[] bytes = frame.SerializeClass();
		to.Write(bytes, 0, bytes.Length);
	}

	protected static RawNetworkData Read(System.Net.Sockets.NetworkStream from)
	{
		var frame = new RawNetworkData();
		frame.DeserializeClass(from);
		return frame;
	}

	/// <summary>A second player's device, speaking the game's frames.</summary>
	protected sealed class OtherDevice : IDisposable
	{
		readonly System.Net.Sockets.TcpClient socket = new System.Net.Sockets.TcpClient();
		public readonly System.Net.Sockets.NetworkStream stream;
		public OtherDevice(uint id, string name)
		{
			socket.Connect(System.Net.IPAddress.Loopback, GameServer.DuelServer.Port);
			stream = socket.GetStream();
			Write(stream, NetworkCommand.Connect, new ConnectData { name = name, id = id, version = SerializationUtillity.version });
			Assert.True(((ConnectData)Expect(NetworkCommand.Connect).data).isConnected);
		}
		public RawNetworkData Expect(NetworkCommand cmd)
		{
			var deadline = DateTime.Now.AddSeconds(10);
			while (DateTime.Now < deadline)
			{
				if (!stream.DataAvailable) { Engine.Frame(); Thread.Sleep(2); continue; }
				var frame = Read(stream);
				if (frame.networkCommand == cmd) return frame;
			}
			throw new Exception("no " + cmd);
		}
		public void Dispose() => socket.Close();
	}

}
