// The scene builders: each creates its scene's objects, adds the game's scripts and sets the
// references, arrays, prefabs and children that the scripts use. Engine-type fields left unset
// get the stand-in engine's blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static string serverURL;

	public static void Register(string server)
	{
		serverURL = server;
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("MenuScene", Menu);
		for (int i = 0; i < 4; i++) Engine.RegisterScene("PlayScene_" + i, Arena(i));
		Engine.RegisterScene("Tutorial_0", Arena(0, 0));
		Engine.RegisterScene("Tutorial_1", Arena(0, 1));
		Engine.RegisterScene("Tutorial_2", Arena(0));
	}

	/// <summary>The persistent singletons, unless they exist: the web client, the sounds, the duel connection.</summary>
	static void Singletons()
	{
		if (WebCommunication.instance == null)
			Kit.Add<WebCommunication>("WebCommunication").serverURL = serverURL;
		if (AudioManager.instance == null)
		{
			var audio = Kit.Add<AudioManager>("AudioManager");
			for (int i = 0; i < 6; i++) audio.gameObject.AddComponent<AudioSource>();
		}
		if (CommunicationScript.instance == null)
			Kit.Add<CommunicationScript>("CommunicationScript");
	}

	static void Splash()
	{
		Kit.Clear();
		Singletons();
		var splash = Kit.Add<SplashScript>("Splash");
		splash.drone = Kit.Obj("SplashDrone", splash.transform, false);
		splash.rocketPrefab = Kit.Add<RocketScript>("SplashRocket", splash.transform, false);
		splash.target = Kit.Obj("RocketTarget", splash.transform).transform;
		splash.target.position = new Vector3(8, 2, 0);
		splash.startPosition = Kit.Obj("RocketStart", splash.transform).transform;
		splash.splashScreen = Kit.Obj("splashScreen", splash.transform, false);
		splash.updateScreen = Kit.Obj("updateScreen", splash.transform, false);
	}
}
