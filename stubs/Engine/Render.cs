// Stand-in for the engine's rendering, animation, audio and particle components: nothing is drawn
// or played; each holds the values that scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
		public Rect rect => new Rect(0, 0, texture.width, texture.height);
		public Vector2 pivot => new Vector2(texture.width / 2f, texture.height / 2f);
		public float pixelsPerUnit = 100;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0));
	}
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size / 2;
	}
	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = Color.white;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		[NonSerialized] Material mat;
		public Material material { get => mat ??= new Material(); set => mat = value; }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				// A disabled camera tagged MainCamera still counts here, unlike Unity, where
				// Camera.main takes only enabled cameras.
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		/// <summary>Pixels to world units for an orthographic camera centred on its position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>The state that Play last asked for.</summary>
		public string CurrentState { get; private set; }
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) => CurrentState = stateName;
		public void Rebind() => CurrentState = null;
	}

	public class AudioClip : Object { public float length = 1; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop even for a clip that does not loop, because the clip's
		/// length is never read.
		/// </summary>
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop = true;
		public float startSpeed = 5, startSize = 1;
		public void Play(bool withChildren = true) => isPlaying = true;
		public void Stop(bool withChildren = true) => isPlaying = false;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
