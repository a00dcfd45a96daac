// Stand-in for the engine's 2D physics: bodies integrate gravity, forces and velocity each fixed
// step; colliders and joints only hold their values. There is no collision detection: the start
// and tests deliver contacts (Engine.Contact).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1, gravityScale = 1, drag, angularDrag = 0.05f;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		[NonSerialized] Vector2 force;
		[NonSerialized] bool sleeping;
		[NonSerialized] Vector2? movePosition;
		[NonSerialized] float? moveRotation;

		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
			sleeping = false;
		}
		public void AddRelativeForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)f, mode);
		public void MovePosition(Vector2 p) { movePosition = p; }
		public void MoveRotation(float angle) { moveRotation = angle; }
		public void Sleep() { sleeping = true; velocity = Vector2.zero; angularVelocity = 0; }
		public void WakeUp() { sleeping = false; }

		internal static void Step(float dt)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Integrate(dt);
		}
		void Integrate(float dt)
		{
			// A body moved by MovePosition goes there, unaccelerated in that step.
			bool moved = movePosition.HasValue;
			if (moved) { position = movePosition.Value; movePosition = null; }
			if (moveRotation.HasValue) { rotation = moveRotation.Value; moveRotation = null; }
			if (isKinematic || sleeping || moved) { force = Vector2.zero; if (isKinematic && !moved) Move(dt); return; }
			velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
			velocity *= 1f / (1f + drag * dt);
			angularVelocity *= 1f / (1f + angularDrag * dt);
			force = Vector2.zero;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;
			Move(dt);
		}
		void Move(float dt)
		{
			if (velocity != Vector2.zero) position += velocity * dt;
			if (angularVelocity != 0) rotation += angularVelocity * dt;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		[NonSerialized] internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
		/// <summary>Whether a contact between the two began and has not ended (contacts come from Engine.Contact).</summary>
		public bool IsTouching(Collider2D other) => other != null && touching.Contains(other);
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class PolygonCollider2D : Collider2D
	{
		[NonSerialized] Vector2[][] paths = { new Vector2[0] };
		public int pathCount { get => paths.Length; set { var n = new Vector2[value][]; for (int i = 0; i < value; i++) n[i] = i < paths.Length ? paths[i] : new Vector2[0]; paths = n; } }
		public Vector2[] points { get => paths[0]; set => paths[0] = value; }
		public Vector2[] GetPath(int index) => paths[index];
		public void SetPath(int index, Vector2[] points) { if (index >= paths.Length) pathCount = index + 1; paths[index] = points; }
		internal void CopyPaths(PolygonCollider2D o) { paths = o.paths.Select(p => p.ToArray()).ToArray(); }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}
	public class HingeJoint2D : AnchoredJoint2D { }
	public class SpringJoint2D : AnchoredJoint2D { }
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}


	public struct ContactPoint2D
	{
		public Vector2 point, normal;
		public Collider2D collider, otherCollider;
	}
	public class Collision2D
	{
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody => collider?.attachedRigidbody;
		public ContactPoint2D[] contacts { get; }
		internal Collision2D(Collider2D other, Collider2D own, GameObject otherObject, Vector2 point, Vector2 normal)
		{
			collider = other; otherCollider = own; gameObject = otherObject;
			contacts = new[] { new ContactPoint2D { point = point, normal = normal.normalized, collider = other, otherCollider = own } };
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider?.transform;
		public Vector2 point;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly bool[,] ignored = new bool[32, 32];
		/// <summary>
		/// Every pair reads false here, since no member of this stub writes the table.
		/// </summary>
		public static bool GetIgnoreLayerCollision(int a, int b) => ignored[a, b];
		/// <summary>The nearest collider in the mask under the point: circles by radius, boxes and polygons by their bounds.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector2 local = c.transform.InverseTransformPoint(origin);
				local -= c.offset;
				bool hit = c is CircleCollider2D cc ? local.magnitude <= cc.radius
					: c is BoxCollider2D bc ? Mathf.Abs(local.x) <= bc.size.x / 2 && Mathf.Abs(local.y) <= bc.size.y / 2
					: c is PolygonCollider2D pc && Inside(local, pc.points);
				if (hit) return new RaycastHit2D { collider = c, point = origin };
			}
			return default;
		}
		static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
			return inside;
		}
	}
}
