// Helpers of the scene builders: objects, children, and the wiring of the game's own references.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Kit
{
	static readonly List<GameObject> made = new List<GameObject>();

	public static void Clear() => made.RemoveAll(g => !g);

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		made.Add(go);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

	/// <summary>Gives an object count children named name_0.., each with the given components.</summary>
	public static GameObject[] Children(Transform parent, int count, string name, params Type[] components)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			var child = Obj(name + "_" + i, parent);
			foreach (var t in components) child.AddComponent(t);
			return child;
		}).ToArray();
	}

	/// <summary>The scene's component of that type when it holds just one (a manager, a window script).</summary>
	static Component Existing(Type type)
	{
		var all = made.Where(g => g).Select(g => g.GetComponent(type)).Where(c => c != null).Take(2).ToList();
		return all.Count == 1 ? all[0] : null;
	}

	/// <summary>
	/// Points each unset field of the game's own component types at the scene's one component of
	/// that type, or else at a new child of its own holding one (wired the same way), as a scene's
	/// author would.
	/// </summary>
	public static void Wire(Component component, params string[] leaveUnset)
	{
		var pending = new Queue<Component>();
		pending.Enqueue(component);
		while (pending.Count > 0)
		{
			var c = pending.Dequeue();
			foreach (var f in Fields(c.GetType()))
			{
				if (f.GetValue(c) is UnityEngine.Object o && o || leaveUnset.Contains(f.Name)) continue;
				var existing = Existing(f.FieldType);
				if (existing == null)
				{
					existing = Obj(f.Name, c.transform).AddComponent(f.FieldType);
					pending.Enqueue(existing);
				}
				f.SetValue(c, existing);
			}
		}
	}

	/// <summary>Wires every component of the game's own under root (see Wire).</summary>
	public static void WireAll(Transform root, params string[] leaveUnset)
	{
		foreach (var item in root.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.GetType().Assembly == typeof(MenuSceneScript).Assembly))
			Wire(item, leaveUnset);
	}

	/// <summary>Sets the named GameObject fields of owner to new objects under parent that start hidden.</summary>
	public static void Hidden(Component owner, Transform parent, params string[] fields)
	{
		foreach (var name in fields) owner.GetType().GetField(name).SetValue(owner, Obj(name, parent, false));
	}

	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && t.Assembly == typeof(MenuSceneScript).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
					&& typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(MenuSceneScript).Assembly)
					yield return f;
	}

	/// <summary>Every Button field of the game's components under root gets a button; each button an image and a caption.</summary>
	public static void Buttons(Transform root)
	{
		foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.GetType().Assembly == typeof(MenuSceneScript).Assembly))
			foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(UnityEngine.UI.Button) && f.GetValue(c) == null))
				f.SetValue(c, Obj(f.Name, Obj(f.Name + " frame", c.transform).transform).AddComponent<UnityEngine.UI.Button>());
		foreach (var button in root.GetComponentsInChildren<UnityEngine.UI.Button>(true))
		{
			if (button.GetComponent<UnityEngine.UI.Image>() == null) button.gameObject.AddComponent<UnityEngine.UI.Image>();
			if (button.GetComponentInChildren<UnityEngine.UI.Text>(true) == null) Obj("caption", button.transform).AddComponent<UnityEngine.UI.Text>();
		}
	}
}
