// Stand-in for the engine's runtime: the frame loop, the messages it sends by name, coroutines,
// destruction, copies of objects, scene loading through builders that a start registers, and the
// blank placeholders that a scene would have wired into serialized engine-type fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<GameObject> deferred;
		static string pendingScene;
		static int phase;

		/// <summary>Exceptions that scripts threw, as the engine logs and survives them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string ActiveScene { get; private set; } = "";

		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
			builders[name] = builder;
		}
		internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
		internal static void RequestScene(string name) => pendingScene = name;

		/// <summary>Destroys every object, drops coroutines and scene state (a fresh engine for tests).</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); Errors.Clear();
			pendingScene = null; deferred = null; ActiveScene = ""; HasQuit = false;
			Time.Reset(); Input.Reset();
		}

		/// <summary>Builds in one go: objects created inside get Awake and OnEnable only after the builder ends.</summary>
		public static void Build(Action builder)
		{
			var outer = deferred;
			deferred = new List<GameObject>();
			try { builder(); }
			finally
			{
				var made = deferred; deferred = outer;
				if (outer != null) outer.AddRange(made);
				else
				{
					foreach (var go in made) foreach (var c in go.components.ToList()) Placeholders.Fill(c);
					foreach (var go in made) WakeOne(go);
				}
			}
		}

		public static void LoadScene(string name)
		{
			if (!builders.TryGetValue(name, out var builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered"); return; }
			foreach (var go in objects.ToList()) if (!go.destroyed && go.transform.parent == null && !go.persistent && !go.isAsset) DestroyNow(go);
			foreach (var go in objects.ToList()) if (!go.destroyed && go.isAsset && !go.persistent) DestroyNow(go);
			ActiveScene = name;
			Time.levelStart = Time.time;
			Build(builder);
			int index = SceneIndex(name);
			foreach (var b in Behaviours()) Send(b, "OnLevelWasLoaded", index);
		}

		/// <summary>Marks an object as a prefab: it takes no messages and is found by nothing but its copies' makers.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = true;
			return go;
		}

		/// <summary>Runs one frame of 1/60 s game time.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (var b in Behaviours().Where(b => !b.started && Runs(b)).ToList())
			{
				if (!Runs(b) || b.started) continue;
				b.started = true; Send(b, "Start");
			}
			phase++;
			// Each Frame runs exactly one FixedUpdate pass and one physics step of
			// Time.fixedDeltaTime. In Unity, the number of fixed steps in a frame follows elapsed
			// time and can be zero or several.
			foreach (var b in Behaviours().Where(b => b.started).ToList()) if (Runs(b)) Send(b, "FixedUpdate");
			Rigidbody2D.Step(Time.fixedDeltaTime);
			Resume(c => c.wait is WaitForFixedUpdate);
			phase++;
			foreach (var b in Behaviours().Where(b => b.started).ToList()) if (Runs(b)) Send(b, "Update");
			Resume(c => c.wait is WaitForSeconds w ? Time.time >= c.until && c.frame < Time.frameCount
				: c.wait is Coroutine other ? other.done
				: !(c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame) && c.frame < Time.frameCount);
			phase++;
			foreach (var b in Behaviours().Where(b => b.started).ToList()) if (Runs(b)) Send(b, "LateUpdate");
			phase++;
			Resume(c => c.wait is WaitForEndOfFrame);
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused) { foreach (var b in Behaviours().ToList()) Send(b, "OnApplicationPause", paused); }
		/// <summary>The app quits: each script hears OnApplicationQuit once, until the engine is reset.</summary>
		public static void Quit() { if (HasQuit) return; HasQuit = true; foreach (var b in Behaviours().ToList()) Send(b, "OnApplicationQuit"); }
		/// <summary>
		/// HasQuit only stops OnApplicationQuit from being sent twice. Quit destroys nothing here,
		/// so scripts get no OnDisable or OnDestroy afterwards. Unity tears down every object after
		/// sending OnApplicationQuit.
		/// </summary>
		public static bool HasQuit { get; private set; }

		/// <summary>A physics contact between two objects, sent to both as trigger messages when either has a trigger, else as collision messages.</summary>
		public static void Contact(GameObject a, GameObject b, string phaseName)
		{
			Collider2D ContactCollider(GameObject go) => go.GetComponents<Collider2D>().OrderBy(c => !c.isTrigger).FirstOrDefault();
			var ca = ContactCollider(a); var cb = ContactCollider(b);
			string p = char.ToUpper(phaseName[0]) + phaseName.Substring(1).ToLower();
			if (ca != null && cb != null)
			{
				if (p == "Exit") { ca.touching.Remove(cb); cb.touching.Remove(ca); }
				else { ca.touching.Add(cb); cb.touching.Add(ca); }
			}
			if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger))
			{
				ContactMessage(a, "OnTrigger" + p + "2D", cb);
				ContactMessage(b, "OnTrigger" + p + "2D", ca);
			}
			else
			{
				Vector2 point = (a.transform.position + b.transform.position) / 2;
				ContactMessage(a, "OnCollision" + p + "2D", new Collision2D(cb, ca, b, point, (Vector2)(a.transform.position - b.transform.position)));
				ContactMessage(b, "OnCollision" + p + "2D", new Collision2D(ca, cb, a, point, (Vector2)(b.transform.position - a.transform.position)));
			}
		}
		static void ContactMessage(GameObject go, string message, object arg)
		{
			foreach (var mb in go.GetComponents<MonoBehaviour>()) if (Runs(mb)) Send(mb, message, arg);
			if (go.GetComponent<Rigidbody2D>() == null)
			{
				var body = go.GetComponentInParent<Rigidbody2D>();
				if (body != null) foreach (var mb in body.gameObject.GetComponents<MonoBehaviour>()) if (Runs(mb)) Send(mb, message, arg);
			}
		}

		// ---- registry ----
		internal static void Register(GameObject go) { objects.Add(go); deferred?.Add(go); }
		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();
		internal static IEnumerable<GameObject> Roots() => Live().Where(g => g.transform.parent == null);
		static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.awoken);
		static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && !b.gameObject.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return Live().Where(g => g.activeInHierarchy);
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (deferred != null) return;
			Placeholders.Fill(c);
			if (c is MonoBehaviour mb && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) WakeBehaviour(mb);
		}
		static void WakeOne(GameObject go)
		{
			if (go.destroyed || go.isAsset || !go.activeInHierarchy) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) WakeBehaviour(mb);
		}
		internal static void Wake(GameObject root) { foreach (var t in root.GetComponentsInChildren<Transform>()) WakeOne(t.gameObject); }
		static void WakeBehaviour(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Send(mb, "OnEnable"); }
		}
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isAsset || (deferred != null && deferred.Contains(go))) return;
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
			{
				foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (active && t.gameObject.activeInHierarchy) WakeBehaviour(mb);
					else if (!active && mb.enableSent) { mb.enableSent = false; StopCoroutines(mb); Send(mb, "OnDisable"); }
				}
			}
		}
		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !b.gameObject.activeInHierarchy) return;
			if (enabled && !mb.enableSent) { mb.enableSent = true; Send(mb, "OnEnable"); }
			else if (!enabled && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!destroyQueue.Any(d => ReferenceEquals(d.obj, obj))) destroyQueue.Add((obj, Time.time + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var t in go.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (var c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.destroyed = true;
		}

		// ---- copies ----
		/// <summary>Copies the object of original with its children; inside a build the copies wake with the build.</summary>
		internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion rotation = default)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			foreach (var pair in map.ToList()) if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			if (deferred == null) Wake(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			map[src] = copy;
			copy.transform.CopyFrom(src.transform);
			map[src.transform] = copy.transform;
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy; copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in src.transform.children.ToList())
			{
				var cg = CopyTree(child.gameObject, map);
				cg.transform.parentTransform = copy.transform; copy.transform.children.Add(cg.transform);
			}
			return copy;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			// Only arrays whose element type is a reference type are rebuilt. An array of a value
			// type, such as int[], falls through and is returned as is, so the copy shares it with
			// the original. Unity's Instantiate gives the copy its own array.
			if (v is Array a && a.GetType().GetElementType() is Type et && (typeof(Object).IsAssignableFrom(et) || !et.IsValueType))
			{
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) nl.Add(Remap(e, map));
				return nl;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// between the original and the copy. Unity's Instantiate deep-copies serializable
			// class fields, so each copy gets its own instance.
			return v;
		}
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			bool engine = type.Assembly == typeof(Engine).Assembly;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.Name.Contains("k__BackingField") && !engine) continue;
					if (engine || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
				}
		}

		// ---- messages ----
		static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			methods[(type, name)] = m;
			return m;
		}
		/// <summary>Calls a method by name as the engine's messages do; exceptions are logged and kept.</summary>
		public static object Call(MonoBehaviour target, string name, object[] args)
		{
			var m = Find(target.GetType(), name, args.Length) ?? Find(target.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Errors.Add(e.InnerException); Debug.LogException(e.InnerException); return null; }
		}
		internal static void Send(MonoBehaviour target, string name, params object[] args)
		{
			if (Call(target, name, args) is IEnumerator routine) StartCoroutine(target, routine);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, root = routine };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Errors.Add(e); Debug.LogException(e); moved = false; c.stack.Clear(); }
				if (c.done) return;
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = cur; c.frame = Time.frameCount; c.stamp = phase;
				if (cur is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}
		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (var c in coroutines.ToList())
				if (!c.done && c.stamp < phase && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy && ready(c)) Step(c);
		}
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && ReferenceEquals(c.root, routine)).ToList()) { c.done = true; coroutines.Remove(c); }
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true; coroutines.Remove(routine);
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner).ToList()) { c.done = true; coroutines.Remove(c); }
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame, stamp;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}
