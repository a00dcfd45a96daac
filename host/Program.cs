// The start: registers a builder for each scene the scripts load, loads Splash, runs frames paced
// to real time and reads the player's acts as typed commands, one a line, from standard input or
// a script file.
//   dotnet run --project host -- --server http://127.0.0.1:8080/ --prefs player.prefs [--script FILE]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:8080/", prefs = null, script = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--script") script = args[i + 1];
		}
		PlayerPrefs.Path = prefs;
		Scenes.Register(server);
		Engine.LoadScene("Splash");

		var lines = new BlockingCollection<string>();
		var reader = script != null ? new StreamReader(script) : Console.In;
		new Thread(() => { string l; while ((l = reader.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

		var commands = new Commands(RunFrames);
		while (!commands.Quit && !Engine.HasQuit)
		{
			if (lines.TryTake(out string line, 0)) { commands.Run(line); continue; }
			if (lines.IsCompleted) break;
			RunFrames(1);
		}
		Engine.Quit();
		return 0;
	}

	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double next;

	/// <summary>Runs frames, each no sooner than 1/60 s of real time after the last.</summary>
	static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			double now = clock.Elapsed.TotalSeconds;
			if (next > now) Thread.Sleep(TimeSpan.FromSeconds(next - now));
			next = Math.Max(next, now) + Time.Step;
			Engine.Frame();
		}
	}
}
