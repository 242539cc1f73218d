// Stand-in for the UnityEngine 2D physics API: box colliders, bodies moved by velocity and forces, overlap messages and queries (no solver).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's 2D physics is imitated here without its solver. Every collider is an axis-aligned
	/// rectangle: a circle or polygon becomes its bounding box, and rotation is ignored. Bodies
	/// move by their velocity and stop against solid colliders. They are pushed out only of
	/// colliders that have no body, and they never bounce or push one another. Unity instead
	/// simulates the real shapes, rotation, restitution and the exchange of momentum. Overlaps and
	/// touches found after the move raise the Enter, Stay and Exit messages.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }
	public enum CollisionDetectionMode2D { Discrete, Continuous }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	public class PhysicsMaterial2D : Object { }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody2D : Component
	{
		internal Vector2 v;
		public Vector2 velocity { get => v; set { v = value; sleeping = false; } }
		public Vector2 centerOfMass;
		/// <summary>
		/// inertia stays 1 unless it is set, whereas Unity works it out from the mass and the
		/// colliders' shapes.
		/// </summary>
		public float angularVelocity, mass = 1, gravityScale = 1, angularDrag = 0.05f, inertia = 1;
		public bool isKinematic, simulated = true;
		public RigidbodyConstraints2D constraints;
		internal bool sleeping;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) { velocity += mode == ForceMode2D.Impulse ? f / mass : f / mass * Time.fixedDeltaTime; sleeping = false; }
		/// <summary>
		/// The point is ignored, so an off-centre force gives no torque, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector2 f, Vector2 p) => AddForce(f);
		public void AddTorque(float t) { angularVelocity += t / inertia * Time.fixedDeltaTime * Mathf.Rad2Deg; sleeping = false; }
		public void Sleep() => sleeping = true;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		/// <summary>
		/// sharedMaterial is never read: sliding friction is a fixed rule in Simulate, and nothing
		/// bounces whatever material is set.
		/// </summary>
		public PhysicsMaterial2D sharedMaterial;
		internal virtual Rect LocalBox => new Rect(offset.x, offset.y, 0, 0);
		public Rigidbody2D attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
		}
		internal Rect WorldBox => BoxAt(transform.position);
		internal Rect BoxAt(Vector3 p)
		{
			Rect l = LocalBox;
			Vector3 s = transform.lossyScale;
			float sx = Math.Abs(s.x), sy = Math.Abs(s.y);
			float cx = p.x + (l.x + l.width / 2) * s.x, cy = p.y + (l.y + l.height / 2) * s.y;
			return new Rect(cx - l.width * sx / 2, cy - l.height * sy / 2, l.width * sx, l.height * sy);
		}
		public Bounds bounds { get { Rect r = WorldBox; return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), new Vector3(r.width, r.height, 0)); } }
		public bool OverlapPoint(Vector2 p) { Rect r = WorldBox; return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Rect LocalBox => new Rect(offset.x - size.x / 2, offset.y - size.y / 2, size.x, size.y);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Rect LocalBox => new Rect(offset.x - radius, offset.y - radius, radius * 2, radius * 2);
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override Rect LocalBox
		{
			get
			{
				if (points.Length == 0) return base.LocalBox;
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				foreach (Vector2 p in points) { x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y); }
				return new Rect(x0 + offset.x, y0 + offset.y, x1 - x0, y1 - y0);
			}
		}
	}

	/// <summary>
	/// HingeJoint2D holds no settings and joins nothing, unlike Unity's hinge.
	/// </summary>
	public class HingeJoint2D : Behaviour { }

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider != null ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public static bool queriesHitTriggers = true;

		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		// the layer collision matrix: honoured by the simulation, not by queries (they use masks)
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a, b)) || ignoredLayers[a.gameObject.layer, b.gameObject.layer];

		static List<Collider2D> Live()
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated)) l.Add(c);
			return l;
		}
		static bool Overlap(Rect a, Rect b) => a.xMin < b.xMax && a.xMax > b.xMin && a.yMin < b.yMax && a.yMax > b.yMin;
		static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		internal static void Simulate(float dt)
		{
			List<Collider2D> all = Live();
			int n = all.Count;
			Rigidbody2D[] owner = new Rigidbody2D[n];
			Rect[] box = new Rect[n];
			HashSet<(int, int)> hit = new HashSet<(int, int)>();
			ignored.RemoveWhere(p => p.Item1 == null || p.Item2 == null);
			for (int i = 0; i < n; i++) { owner[i] = all[i].attachedRigidbody; box[i] = all[i].WorldBox; }
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				// A sleeping body is skipped until its velocity is set or a force is added. Unity
				// also wakes a sleeping body when something touches it.
				if (!rb.simulated || rb.sleeping) continue;
				Vector2 v = rb.v;
				if (!rb.isKinematic) v += gravity * rb.gravityScale * dt;
				List<int> mine = new List<int>();
				for (int i = 0; i < n; i++) if (owner[i] == rb) mine.Add(i);
				float dx = v.x * dt, dy = v.y * dt;
				if (!rb.isKinematic)
				{
					Vector2 push = PushOut(all, owner, box, mine);
					if (push != Vector2.zero)
					{
						rb.transform.position += (Vector3)push;
						foreach (int i in mine) { box[i].x += push.x; box[i].y += push.y; }
					}
					float fx = Sweep(all, owner, box, mine, 0, dx, true, hit), fy = Sweep(all, owner, box, mine, fx, dy, false, hit);
					float fall = v.y;
					if (fx != dx) v.x = 0;
					if (fy != dy) v.y = 0;
					// landing or resting on a solid collider, it loses sideways speed to friction (the engine's default
					// material, 0.4 of the falling speed the floor stopped)
					if (fy != dy && dy < 0) v.x = Mathf.MoveTowards(v.x, 0, 0.4f * -fall);
					dx = fx; dy = fy;
				}
				rb.v = v;
				if (dx != 0 || dy != 0)
				{
					rb.transform.position += new Vector3(dx, dy, 0);
					foreach (int i in mine) { box[i].x += dx; box[i].y += dy; }
				}
				if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) rb.angularVelocity = 0;
				else if (rb.angularVelocity != 0)
				{
					if (!rb.isKinematic) rb.angularVelocity *= Math.Max(0, 1 - rb.angularDrag * dt);
					rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
				}
			}

			// pairs: sorted by left edge, so each box is only tested against those that start before it ends
			int[] order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			Array.Sort(order, (p, q) => box[p].xMin.CompareTo(box[q].xMin));
			Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int oi = 0; oi < n; oi++)
				for (int oj = oi + 1; oj < n && box[order[oj]].xMin <= box[order[oi]].xMax; oj++)
				{
					int i = order[oi], j = order[oj];
					Collider2D a = all[i], b = all[j];
					if (owner[i] == owner[j] || !Overlap(box[i], box[j]) && !hit.Contains((i, j)) && !hit.Contains((j, i)) || Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(owner[i]) && !Dynamic(owner[j])) continue;
					if (touching.ContainsKey((b, a))) (a, b) = (b, a);
					now[(a, b)] = trigger;
				}
			HashSet<Collider2D> live = new HashSet<Collider2D>(all);
			foreach (var kv in now)
				Send(kv.Key.Item1, kv.Key.Item2, kv.Value, touching.ContainsKey(kv.Key) ? "Stay2D" : "Enter2D");
			foreach (var kv in touching)
				if (!now.ContainsKey(kv.Key) && live.Contains(kv.Key.Item1) && live.Contains(kv.Key.Item2))
					Send(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit2D");
			touching = now;
		}

		static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

		// as the engine does, a body found inside a collider that has no body is pushed out the shortest way
		static Vector2 PushOut(List<Collider2D> all, Rigidbody2D[] owner, Rect[] box, List<int> mine)
		{
			foreach (int m in mine)
				for (int o = 0; o < all.Count; o++)
				{
					Rect a = box[m], r = box[o];
					if (all[m].isTrigger || owner[o] != null || all[o].isTrigger || !Overlap(a, r) || Ignored(all[m], all[o])) continue;
					float[] d = { r.xMin - a.xMax, r.xMax - a.xMin, r.yMin - a.yMax, r.yMax - a.yMin };
					int k = 0;
					for (int i = 1; i < 4; i++) if (Math.Abs(d[i]) < Math.Abs(d[k])) k = i;
					return k < 2 ? new Vector2(d[k], 0) : new Vector2(0, d[k]);
				}
			return Vector2.zero;
		}

		// how far the body's solid colliders (already moved by ox in x) can go by d along one axis before touching a solid collider they do not overlap; touched pairs are noted
		static float Sweep(List<Collider2D> all, Rigidbody2D[] owner, Rect[] box, List<int> mine, float ox, float d, bool xAxis, HashSet<(int, int)> hit)
		{
			if (d == 0) return 0;
			foreach (int m in mine)
			{
				if (all[m].isTrigger) continue;
				Rect from = new Rect(box[m].x + ox, box[m].y, box[m].width, box[m].height);
				Rect to = xAxis ? new Rect(from.x + d, from.y, from.width, from.height) : new Rect(from.x, from.y + d, from.width, from.height);
				for (int o = 0; o < all.Count; o++)
				{
					Rect r = box[o];
					if (owner[o] == owner[m] || all[o].isTrigger || !Overlap(to, r) || Overlap(from, r) || Ignored(all[m], all[o])) continue;
					hit.Add((m, o));
					float gap = xAxis ? (d > 0 ? r.xMin - from.xMax : r.xMax - from.xMin) : (d > 0 ? r.yMin - from.yMax : r.yMax - from.yMin);
					if (Math.Abs(gap) < Math.Abs(d)) d = gap;
				}
			}
			return d;
		}

		static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			To(a, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? b : Hit(a, b));
			To(b, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? a : Hit(b, a));
		}

		// as the engine does, the message goes to the collider's object and to its body's object
		static void To(Collider2D c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// the Collision2D that 'self' receives about 'other'
		static Collision2D Hit(Collider2D self, Collider2D other)
		{
			Rect s = self.WorldBox, o = other.WorldBox;
			Vector2 point = new Vector2((Math.Max(s.xMin, o.xMin) + Math.Min(s.xMax, o.xMax)) / 2, (Math.Max(s.yMin, o.yMin) + Math.Min(s.yMax, o.yMax)) / 2);
			// Only one contact is reported, at the centre of the two boxes' overlap, whereas Unity
			// reports the actual contact points.
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point } } };
		}

		static List<Collider2D> Query(int mask, Func<Rect, bool> test)
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (Collider2D c in Live())
				if (InMask(c, mask) && (queriesHitTriggers || !c.isTrigger) && test(c.WorldBox)) l.Add(c);
			return l;
		}
		static int Fill<T>(List<T> l, T[] results)
		{
			int n = Math.Min(l.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = l[i];
			return n;
		}

		public static Collider2D OverlapPoint(Vector2 p, int layerMask = DefaultRaycastLayers) { var l = OverlapPointList(p, layerMask); return l.Count > 0 ? l[0] : null; }
		public static int OverlapPointNonAlloc(Vector2 p, Collider2D[] results, int layerMask = DefaultRaycastLayers) => Fill(OverlapPointList(p, layerMask), results);
		static List<Collider2D> OverlapPointList(Vector2 p, int mask) => Query(mask, r => p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax);

		static List<Collider2D> OverlapCircleList(Vector2 p, float radius, int mask) => Query(mask, r =>
		{
			float dx = p.x - Mathf.Clamp(p.x, r.xMin, r.xMax), dy = p.y - Mathf.Clamp(p.y, r.yMin, r.yMax);
			return dx * dx + dy * dy <= radius * radius;
		});
		public static Collider2D OverlapCircle(Vector2 p, float radius, int layerMask = DefaultRaycastLayers) { var l = OverlapCircleList(p, radius, layerMask); return l.Count > 0 ? l[0] : null; }
		public static Collider2D[] OverlapCircleAll(Vector2 p, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleList(p, radius, layerMask).ToArray();
		public static int OverlapCircleNonAlloc(Vector2 p, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers) => Fill(OverlapCircleList(p, radius, layerMask), results);

		public static int OverlapAreaNonAlloc(Vector2 a, Vector2 b, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			Rect area = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
			return Fill(Query(layerMask, r => r.xMin <= area.xMax && r.xMax >= area.xMin && r.yMin <= area.yMax && r.yMax >= area.yMin), results);
		}

		// slab test of the ray against each box grown by 'grow' (a circle cast's radius); nearest first
		static List<RaycastHit2D> Cast(Vector2 o, Vector2 dir, float dist, int mask, float grow)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			dir = dir.normalized;
			foreach (Collider2D c in Live())
			{
				if (!InMask(c, mask) || (!queriesHitTriggers && c.isTrigger)) continue;
				Rect r = c.WorldBox;
				float tmin = 0, tmax = dist;
				if (Slab(o.x, dir.x, r.xMin - grow, r.xMax + grow, ref tmin, ref tmax) && Slab(o.y, dir.y, r.yMin - grow, r.yMax + grow, ref tmin, ref tmax))
					hits.Add(new RaycastHit2D { collider = c, distance = tmin, point = o + dir * tmin });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float t0 = (lo - o) / d, t1 = (hi - o) / d;
			tmin = Math.Max(tmin, Math.Min(t0, t1));
			tmax = Math.Min(tmax, Math.Max(t0, t1));
			return tmin <= tmax;
		}

		public static RaycastHit2D Raycast(Vector2 o, Vector2 dir, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { var l = Cast(o, dir, distance, layerMask, 0); return l.Count > 0 ? l[0] : default; }
		public static int RaycastNonAlloc(Vector2 o, Vector2 dir, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Fill(Cast(o, dir, distance, layerMask, 0), results);
		/// <summary>
		/// The circle is tested as each box grown by the radius on every side. Near a box corner it
		/// can hit where Unity's round cast would pass by.
		/// </summary>
		public static int CircleCastNonAlloc(Vector2 o, float radius, Vector2 dir, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Fill(Cast(o, dir, distance, layerMask, radius), results);
		public static RaycastHit2D Linecast(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) { var l = Cast(a, b - a, (b - a).magnitude, layerMask, 0); return l.Count > 0 ? l[0] : default; }
		public static RaycastHit2D[] LinecastAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) => Cast(a, b - a, (b - a).magnitude, layerMask, 0).ToArray();
		public static int LinecastNonAlloc(Vector2 a, Vector2 b, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers) => Fill(Cast(a, b - a, (b - a).magnitude, layerMask, 0), results);
	}
}
