// Replacement for the 2D pathfinding asset: the active PolyNav2D finds the shortest path between
// two points around the obstacle polygons under it (each child PolygonCollider2D, in world
// space), over the visibility graph of their corners, and calls back on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
	public static PolyNav2D current;
	/// <summary>How far the path keeps off an obstacle's corners.</summary>
	public float inflateRadius = 0.1f;

	void Awake() { current = this; }
	void OnDestroy() { if (current == this) current = null; }

	public void FindPath(Vector2 start, Vector2 end, Action<Vector2[]> callback)
	{
		Vector2[] path = ComputePath(start, end);
		StartCoroutine(Answer(path, callback));
	}
	IEnumerator Answer(Vector2[] path, Action<Vector2[]> callback)
	{
		yield return null;
		callback(path);
	}

	List<Vector2[]> Obstacles() => GetComponentsInChildren<PolygonCollider2D>()
		.Select(c => c.points.Select(p => (Vector2)c.transform.TransformPoint(p + c.offset)).ToArray()).Where(p => p.Length >= 3).ToList();

	/// <summary>The points after start up to end, or null when end lies inside an obstacle.</summary>
	public Vector2[] ComputePath(Vector2 start, Vector2 end)
	{
		var obstacles = Obstacles();
		if (obstacles.Any(o => Inside(end, o))) return null;
		if (Clear(start, end, obstacles)) return new[] { end };
		var nodes = new List<Vector2> { start, end };
		foreach (var o in obstacles) nodes.AddRange(Corners(o));
		int n = nodes.Count;
		var dist = Enumerable.Repeat(float.PositiveInfinity, n).ToArray();
		var prev = Enumerable.Repeat(-1, n).ToArray();
		var done = new bool[n];
		dist[0] = 0;
		for (int k = 0; k < n; k++)
		{
			int u = -1;
			for (int i = 0; i < n; i++) if (!done[i] && (u < 0 || dist[i] < dist[u])) u = i;
			if (u < 0 || float.IsInfinity(dist[u])) break;
			done[u] = true;
			if (u == 1) break;
			for (int v = 0; v < n; v++)
			{
				if (done[v] || v == u) continue;
				float d = dist[u] + Vector2.Distance(nodes[u], nodes[v]);
				if (d < dist[v] && Clear(nodes[u], nodes[v], obstacles)) { dist[v] = d; prev[v] = u; }
			}
		}
		if (prev[1] < 0) return null;
		var path = new List<Vector2>();
		for (int v = 1; v != 0; v = prev[v]) path.Add(nodes[v]);
		path.Reverse();
		return path.ToArray();
	}

	IEnumerable<Vector2> Corners(Vector2[] poly)
	{
		Vector2 centre = poly.Aggregate(Vector2.zero, (a, b) => a + b) / poly.Length;
		foreach (var p in poly) yield return p + (p - centre).normalized * inflateRadius;
	}

	static bool Clear(Vector2 a, Vector2 b, List<Vector2[]> obstacles)
	{
		foreach (var o in obstacles)
		{
			if (Inside((a + b) / 2, o)) return false;
			for (int i = 0, j = o.Length - 1; i < o.Length; j = i++)
				if (Cross(a, b, o[j], o[i])) return false;
		}
		return true;
	}
	static float Side(Vector2 a, Vector2 b, Vector2 c) => (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
	{
		float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
		return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
	}
	static bool Inside(Vector2 p, Vector2[] poly)
	{
		bool inside = false;
		for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
		return inside;
	}
}
