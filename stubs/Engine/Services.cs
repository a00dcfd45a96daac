// Stand-in for the engine's static services: Time, Input, Debug, PlayerPrefs, Resources,
// Application, Screen, Handheld, scene management and the placeholder wiring of serialized fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		internal static float levelStart;
		public static float deltaTime => Step * timeScale;
		public static float fixedDeltaTime { get; set; } = Step;
		public static float timeSinceLevelLoad => time - levelStart;
		internal static void Advance() { frameCount++; time += Step * timeScale; }
		internal static void Reset() { frameCount = 0; time = 0; levelStart = 0; timeScale = 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}
	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

	/// <summary>Input as the start or a test sets it: one touch (the screen held), the tilt, keys and the mouse.</summary>
	public static class Input
	{
		static bool held, wasHeld;
		static Vector2 touchPos;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; private set; }
		public static Vector3 mousePosition => touchPos;

		public static void SetTouch(bool isDown, Vector2 position = default) { held = isDown; touchPos = position; }
		public static void SetTilt(float x) { acceleration = new Vector3(x, 0, -1); }
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		internal static void Reset() { held = wasHeld = false; keys.Clear(); pressed.Clear(); down.Clear(); acceleration = Vector3.zero; }
		internal static void BeginFrame()
		{
			down.Clear();
			// A pressed key joins keys and stays there until Reset, so GetKey keeps answering true
			// after that frame, unlike Unity, where it turns false on release.
			foreach (var k in pressed) { down.Add(k); keys.Add(k); }
			pressed.Clear();
			// A held touch is Stationary after its first frame even when SetTouch moves it, unlike
			// Unity, which reports Moved when the position changes.
			current = held ? new Touch { position = touchPos, phase = wasHeld ? TouchPhase.Stationary : TouchPhase.Began } : wasHeld ? new Touch { position = touchPos, phase = TouchPhase.Ended } : (Touch?)null;
			wasHeld = held;
		}
		static Touch? current;
		public static int touchCount => current.HasValue ? 1 : 0;
		public static Touch GetTouch(int index) => current.Value;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// The button number is ignored: any index reads whether the touch began this frame, unlike
		/// Unity, where each number is its own mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => current.HasValue && current.Value.phase == TouchPhase.Began;
	}

	public static class Debug
	{
		static void Write(string level, object message) { Console.WriteLine(level + message); }
		public static void Log(object message) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		static readonly HashSet<string> seen = new HashSet<string>();
		/// <summary>The exception and where it was thrown, once for each place.</summary>
		public static void LogException(Exception e)
		{
			string where = string.Join(" <- ", (e.StackTrace ?? "").Split('\n').Take(3).Select(l => l.Trim()));
			if (seen.Add(e.GetType().Name + where)) Write("Exception: ", e.GetType().Name + ": " + e.Message + " " + where);
		}
	}

	/// <summary>Kept in the file that <see cref="Path"/> names (the start's --prefs), in memory when none is set.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path;
		public static string Path
		{
			get => path;
			set { path = value; values = null; }
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (path != null && File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void Save()
		{
			if (path != null) File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) => Set(key, "i" + value);
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s" + value);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : defaultValue;
	}

	/// <summary>The game's art and sound are not here: each load answers a blank asset named after its path.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			var asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public static class Application
	{
		public static int targetFrameRate = 60;
		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string bundleIdentifier = "com.example.game";
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>The app quits; the start ends after the frame.</summary>
		public static void Quit() => Engine.Quit();
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static bool fullScreen;
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}

	/// <summary>
	/// A scene's blank placeholders: each serialized engine-type field of a new component that is
	/// null gets the component of that type on its own object, or else a new blank object of that
	/// type, in a frame of its own under the component's object; arrays, lists
	/// and events start empty, as the engine's serializer leaves them.
	/// </summary>
	static class Placeholders
	{
		internal static void Fill(Component c)
		{
			if (c.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (var f in Engine.SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (t.IsArray) { f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0)); continue; }
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(t)); continue; }
				if (t.Assembly != typeof(Engine).Assembly || t.IsAbstract) continue;
				if (!typeof(Object).IsAssignableFrom(t)) { if (t.IsClass && t.IsSerializable) f.SetValue(c, Activator.CreateInstance(t)); continue; }
				if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && c.gameObject.GetComponent(t) is Component own && own != c)
					f.SetValue(c, own);
				else if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
				{
					var frame = new GameObject(f.Name + " frame", true);
					frame.transform.SetParent(c.transform, false);
					var go = new GameObject(f.Name, true);
					go.transform.SetParent(frame.transform, false);
					f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) || t == typeof(RectTransform) ? (object)go.transform : go.AddComponent(t));
				}
				else
				{
					var asset = (Object)Activator.CreateInstance(t, true);
					asset.name = f.Name;
					f.SetValue(c, asset);
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public static class SceneManager
	{
		public static void LoadScene(string name) => Engine.RequestScene(name);
		public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
	}
}
