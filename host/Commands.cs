// The player's acts as typed commands (see README): buttons by the public method they name,
// typing into and reading widgets, touch, tilt, keys, physics contacts, the app's pauses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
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
			case "touch": Input.SetTouch(w[1] == "down", new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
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
		(name.Contains('.') ? (Resolve(name, out _, out _) as Component)?.gameObject : GameObject.Find(name)) ?? throw new ArgumentException("no active object " + name);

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

	static void Set(string path, string text)
	{
		Resolve(path, out object owner, out MemberInfo member);
		if (member is FieldInfo f) f.SetValue(owner, Convert(text, f.FieldType));
		else ((PropertyInfo)member).SetValue(owner, Convert(text, ((PropertyInfo)member).PropertyType));
	}

	static void CallMethod(string path, string[] args)
	{
		int dot = path.LastIndexOf('.');
		object target = dot > path.IndexOf('.') ? Resolve(path.Substring(0, dot), out _, out _) : Target(FindType(path.Substring(0, dot)));
		Type type = target?.GetType() ?? FindType(path.Substring(0, dot));
		string name = path.Substring(dot + 1);
		var method = type.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
			?? throw new ArgumentException("no method " + path + " taking " + args.Length + " arguments");
		var parameters = method.GetParameters();
		var values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object result = method.Invoke(method.IsStatic ? null : target, values);
		if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
	}

	static object Convert(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type.IsEnum) return Enum.Parse(type, text, true);
		if (type == typeof(bool)) return bool.Parse(text);
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static string Format(object value) =>
		value is UnityEngine.Object o && !o ? "null" : value is System.Collections.IEnumerable e && !(value is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : value?.ToString() ?? "null";
}
