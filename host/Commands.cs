// The player's acts as typed commands (see README): buttons by the public method they name, taps,
// typing into and reading widgets, touch, tilt, keys, physics contacts, the app's pauses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
	readonly Action<int> runFrames;
	public bool Quit { get; private set; }

	public Commands(Action<int> runFrames) { this.runFrames = runFrames; }

	public void Run(string line)
	{
		var words = Regex.Matches(line.Trim(), "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		try { Execute(words); }
		catch (Exception e) { Console.WriteLine("! " + line + ": " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
	}

	void Execute(string[] w)
	{
		switch (w[0])
		{
			case "frames": runFrames(int.Parse(w[1])); break;
			case "wait": runFrames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.Step)); break;
			case "call": CallMethod(w[1], w.Skip(2).ToArray()); break;
			case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
			case "get": Console.WriteLine(w[1] + " = " + Format(Resolve(w[1], out _, out _))); break;
			case "tap": Tap(Named(w[1])); break;
			case "touch": Input.SetTouch(w[1] == "down", w.Length > 2 ? OnScreen(Named(w[2])) : new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
			case "tilt": Input.SetTilt(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
			case "contact": Engine.Contact(Named(w[1]), Named(w[2]), w[3]); break;
			case "pause":
				Engine.Pause(true);
				System.Threading.Thread.Sleep(TimeSpan.FromSeconds(float.Parse(w[1], CultureInfo.InvariantCulture)));
				Engine.Pause(false);
				break;
			case "texts":
				foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
					Console.WriteLine(t.name + ": " + t.text.Replace("\n", " / "));
				break;
			case "scene": Console.WriteLine("scene " + Engine.ActiveScene); break;
			case "quit": Quit = true; break;
			default: throw new ArgumentException("unknown command");
		}
	}

	/// <summary>An object by name or path ("Level/crates/crate_1"), or by Type.path to a component ("LevelManagerScript.myDrone").</summary>
	static GameObject Named(string name) =>
		(name.Contains('.') ? Resolve(name, out _, out _) switch { Component c => c.gameObject, GameObject g => g, _ => null } : GameObject.Find(name)) ?? throw new ArgumentException("no active object " + name);

	static Type FindType(string name) =>
		new[] { typeof(MenuSceneScript).Assembly, typeof(GameObject).Assembly }.Select(a => a.GetType(name) ?? a.GetType("UnityEngine.UI." + name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null)
		?? throw new ArgumentException("no type " + name);

	static object Target(Type type) =>
		type.IsAbstract && type.IsSealed ? null : UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);

	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>Follows Type.member.member... from the first active component of Type (or the static class).</summary>
	static object Resolve(string path, out object owner, out MemberInfo last)
	{
		var parts = path.Split('.');
		Type type = FindType(parts[0]);
		object value = Target(type);
		owner = null; last = null;
		foreach (var part in parts.Skip(1))
		{
			var m = Regex.Match(part, @"^(\w+)(?:\[(\d+)\])?$");
			Type t = value?.GetType() ?? type;
			owner = value;
			last = (MemberInfo)t.GetField(m.Groups[1].Value, All) ?? t.GetProperty(m.Groups[1].Value, All) ?? throw new ArgumentException("no member " + part);
			value = last is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)last).GetValue(value);
			if (m.Groups[2].Success) { owner = null; value = ((System.Collections.IList)value)[int.Parse(m.Groups[2].Value)]; }
			type = value?.GetType();
		}
		return value;
	}

	/// <summary>Types into an InputField or moves a Slider (its change event runs); nothing else takes a value.</summary>
	static void Set(string path, string text)
	{
		Resolve(path, out object owner, out MemberInfo member);
		if (owner is InputField field && member.Name == "text") field.text = text;
		else if (owner is Slider slider && member.Name == "value") slider.value = float.Parse(text, CultureInfo.InvariantCulture);
		else throw new ArgumentException("a player types only into an InputField's text or moves a Slider's value");
	}

	static readonly Type[] ButtonArguments = { typeof(string), typeof(int), typeof(float), typeof(bool) };

	/// <summary>What a button's click can be bound to: a public instance method of an active component, with no argument or one string, int, float or bool.</summary>
	static void CallMethod(string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		object target = dot > path.IndexOf('.') ? Resolve(path.Substring(0, dot), out _, out _) : Target(FindType(path.Substring(0, dot)));
		if (!(target is Component component) || !component.gameObject.activeInHierarchy) throw new ArgumentException("no active component at " + path.Substring(0, dot));
		var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == path.Substring(dot + 1)
			&& m.ReturnType == typeof(void) && m.GetParameters().Length == args.Length && m.GetParameters().All(p => ButtonArguments.Contains(p.ParameterType)))
			?? throw new ArgumentException("no button can call " + path + " with " + args.Length + " argument(s)");
		method.Invoke(target, method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
	}

	/// <summary>Where the object is on the screen, through the main camera.</summary>
	static Vector2 OnScreen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

	/// <summary>A finger goes down on the object and up again, sent as the event system does: down to the nearest object up its tree with a press or click handler, then up and click to that same object while it is still active.</summary>
	static void Tap(GameObject go)
	{
		var data = new PointerEventData(null) { position = OnScreen(go) };
		data.pressPosition = data.position;
		for (Transform pressed = go.transform; pressed != null; pressed = pressed.parent)
		{
			var downs = Handlers<IPointerDownHandler>(pressed);
			if (downs.Count == 0 && Handlers<IPointerClickHandler>(pressed).Count == 0) continue;
			foreach (var h in downs) h.OnPointerDown(data);
			foreach (var h in Handlers<IPointerUpHandler>(pressed)) h.OnPointerUp(data);
			foreach (var h in Handlers<IPointerClickHandler>(pressed)) h.OnPointerClick(data);
			return;
		}
		throw new ArgumentException("nothing to tap at " + go.name);
	}

	static List<T> Handlers<T>(Transform t) => t.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).OfType<T>().ToList();

	static object Convert(string text, Type type) =>
		type == typeof(bool) ? bool.Parse(text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

	static string Format(object value) =>
		value is UnityEngine.Object o && !o ? "null" : value is System.Collections.IEnumerable e && !(value is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : value?.ToString() ?? "null";
}
