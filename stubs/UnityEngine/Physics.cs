// Stands in for the Unity engine's physics; it is not the Unity engine and not a physics engine:
// axis-aligned boxes, one step a frame, no friction, bounce or rotation.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;

		/// <summary>
		/// The box scaled by the object's absolute world scale and turned by its world rotation,
		/// centred at the world position plus offset times scale.
		/// </summary>
		public override Bounds bounds
		{
			get { return Physics.Box(transform, offset, size); }
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			return layerName == "Default" ? 0 : -1;
		}
	}

	public static class Physics2D
	{
		private const float Gravity = -9.81f;

		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

		private static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in World.components)
			{
				if (c is T found && !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
					list.Add(found);
			}
			return list;
		}

		private static bool Touching(Bounds a, Bounds b, float margin)
		{
			return a.min.x <= b.max.x + margin && b.min.x <= a.max.x + margin && a.min.y <= b.max.y + margin && b.min.y <= a.max.y + margin;
		}

		/// <summary>
		/// Moves the bodies, pushes dynamic bodies out of solid static or kinematic colliders, then
		/// sends the contact messages.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody2D body in Live<Rigidbody2D>())
			{
				if (!body.isKinematic)
					body.velocity = new Vector2(body.velocity.x, body.velocity.y + Gravity * body.gravityScale * deltaTime);
				body.transform.position += (Vector3)(body.velocity * deltaTime);
			}

			// Each collider's body, or null on a static object.
			List<Collider2D> colliders = Live<Collider2D>();
			List<Rigidbody2D> owners = colliders.ConvertAll(c => c.GetComponent<Rigidbody2D>());
			for (int i = 0; i < colliders.Count; i++)
			{
				if (owners[i] == null || owners[i].isKinematic || colliders[i].isTrigger)
					continue;
				for (int j = 0; j < colliders.Count; j++)
				{
					if (colliders[j].gameObject != colliders[i].gameObject && !colliders[j].isTrigger && (owners[j] == null || owners[j].isKinematic))
						PushOut(owners[i], colliders[i].bounds, colliders[j].bounds);
				}
			}

			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if (a.gameObject == b.gameObject || (owners[i] == null && owners[j] == null))
						continue;
					if (!Live(a) || !Live(b) || !Touching(a.bounds, b.bounds, 0.0001f))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						SendToAll(a.gameObject, "OnTriggerEnter2D", b);
						SendToAll(b.gameObject, "OnTriggerEnter2D", a);
					}
					else
					{
						SendToAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						SendToAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in contacts)
			{
				// A destroyed or disabled collider leaves its pairs quietly.
				if (!now.Contains((a, b)) && Live(a) && Live(b) && (a.isTrigger || b.isTrigger))
				{
					SendToAll(a.gameObject, "OnTriggerExit2D", b);
					SendToAll(b.gameObject, "OnTriggerExit2D", a);
				}
			}
			contacts = now;
		}

		private static bool Live(Collider2D c)
		{
			return !c.destroyed && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Out through the nearest face, so a body wholly inside ends just outside; the velocity on
		/// that axis is zeroed when it moved in.
		/// </summary>
		private static void PushOut(Rigidbody2D body, Bounds mine, Bounds other)
		{
			float left = mine.max.x - other.min.x, right = other.max.x - mine.min.x;
			float down = mine.max.y - other.min.y, up = other.max.y - mine.min.y;
			if (left <= 0 || right <= 0 || down <= 0 || up <= 0)
				return;
			Vector2 velocity = body.velocity;
			if (Mathf.Min(left, right) < Mathf.Min(down, up))
			{
				float side = left < right ? -1f : 1f;
				body.transform.position += new Vector3(side * Mathf.Min(left, right), 0f);
				if (velocity.x * side < 0)
					velocity.x = 0;
			}
			else
			{
				float side = down < up ? -1f : 1f;
				body.transform.position += new Vector3(0f, side * Mathf.Min(down, up));
				if (velocity.y * side < 0)
					velocity.y = 0;
			}
			body.velocity = velocity;
		}

		private static void SendToAll(GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray())
				World.Send(c, message, arg);
		}

		internal static void Reset()
		{
			contacts.Clear();
		}

		/// <summary>
		/// The first enabled collider on a layer in the mask that overlaps the box; the angle is not
		/// used.
		/// </summary>
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Bounds box = new Bounds(point, size);
			foreach (Collider2D c in Live<Collider2D>())
			{
				if (((1 << c.gameObject.layer) & layerMask) != 0 && Touching(box, c.bounds, 0f))
					return c;
			}
			return null;
		}

		/// <summary>
		/// Every enabled collider that the box touches on its way from origin along direction for
		/// distance, nearest first.
		/// </summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
		{
			return Cast(origin, size, direction, distance).ToArray();
		}

		/// <summary>
		/// The nearest collider along the ray, or a hit that is false; a zero direction finds a
		/// collider holding the origin.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			List<RaycastHit2D> hits = Cast(origin, Vector2.zero, direction, float.PositiveInfinity);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance)
		{
			Vector2 dir = direction.normalized;
			List<(float, RaycastHit2D)> hits = new List<(float, RaycastHit2D)>();
			foreach (Collider2D c in Live<Collider2D>())
			{
				Bounds b = c.bounds;
				float enter = 0f;
				float exit = distance;
				if (Slab(origin.x, dir.x, b.min.x - size.x / 2f, b.max.x + size.x / 2f, ref enter, ref exit) &&
					Slab(origin.y, dir.y, b.min.y - size.y / 2f, b.max.y + size.y / 2f, ref enter, ref exit))
				{
					hits.Add((enter, new RaycastHit2D { collider = c }));
				}
			}
			hits.Sort((a, b) => a.Item1.CompareTo(b.Item1));
			return hits.ConvertAll(h => h.Item2);
		}

		/// <summary>
		/// Narrows the part of the path inside the box's extent on one axis; false when none is left.
		/// </summary>
		private static bool Slab(float start, float dir, float min, float max, ref float enter, ref float exit)
		{
			if (Mathf.Abs(dir) < 1e-9f)
				return start >= min && start <= max;
			float t1 = (min - start) / dir;
			float t2 = (max - start) / dir;
			enter = Mathf.Max(enter, Mathf.Min(t1, t2));
			exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			return enter <= exit;
		}

		private class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
			{
				return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			}

			public int GetHashCode((Collider2D, Collider2D) pair)
			{
				return RuntimeHelpers.GetHashCode(pair.Item1) * 31 + RuntimeHelpers.GetHashCode(pair.Item2);
			}
		}
	}

	public abstract class Collider : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return Physics.Box(transform, center, size); }
		}
	}

	/// <summary>
	/// Upright: the height runs along y.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get { return Physics.Box(transform, center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public static class Physics
	{
		/// <summary>
		/// True when an enabled collider on a layer in the mask overlaps the box.
		/// </summary>
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			Bounds box = new Bounds(center, halfExtents * 2f);
			foreach (Component c in World.components)
			{
				Collider collider = c as Collider;
				if (collider == null || c.destroyed || !collider.enabled || !c.gameObject.inScene || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				Bounds b = collider.bounds;
				if (box.min.x <= b.max.x && b.min.x <= box.max.x && box.min.y <= b.max.y && b.min.y <= box.max.y && box.min.z <= b.max.z && b.min.z <= box.max.z)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The axis-aligned box around a collider's box, scaled and turned with its object.
		/// </summary>
		internal static Bounds Box(Transform t, Vector3 offset, Vector3 size)
		{
			Vector3 scale = t.lossyScale;
			Quaternion rotation = t.rotation;
			Vector3 x = rotation * new Vector3(size.x * scale.x / 2f, 0f, 0f);
			Vector3 y = rotation * new Vector3(0f, size.y * scale.y / 2f, 0f);
			Vector3 z = rotation * new Vector3(0f, 0f, size.z * scale.z / 2f);
			Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Bounds(t.position + Vector3.Scale(offset, scale), extents * 2f);
		}
	}
}
