// Stand-in for the game engine (UnityEngine): physics. Colliders are simple world shapes (box = axis-aligned box, sphere, capsule), rigidbodies move each fixed step, trigger/collision messages are sent.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange }

	/// <summary>Layer bits. Fixed layer table: 0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI,
	/// 8 Player, 9 Enemy, 10 Scene, 12 Bullet, 13 Boss, 14 Trigger, 15 Pet.</summary>
	[Serializable]
	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Player", "Enemy", "Scene", null, "Bullet", "Boss", "Trigger", "Pet" };
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	/// <summary>World shape: a box (min..max) or a segment a..b swept by radius r (sphere: a == b). min/max bound both.</summary>
	struct Shape
	{
		public static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Len(Vector3 v) => MathF.Sqrt(Dot(v, v));
		public Vector3 a, b, min, max;
		public float r;
		public bool box;
		public static Shape Round(Vector3 a, Vector3 b, float r) => new Shape
		{
			a = a, b = b, r = r,
			min = new Vector3(MathF.Min(a.x, b.x) - r, MathF.Min(a.y, b.y) - r, MathF.Min(a.z, b.z) - r),
			max = new Vector3(MathF.Max(a.x, b.x) + r, MathF.Max(a.y, b.y) + r, MathF.Max(a.z, b.z) + r),
		};
		/// <summary>Closest point of the core (box, or segment) to p.</summary>
		public Vector3 Closest(Vector3 p)
		{
			if (box) return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
			Vector3 ab = b - a;
			float d = Shape.Dot(ab, ab);
			return d < 1e-12f ? a : a + ab * Math.Clamp(Shape.Dot(p - a, ab) / d, 0, 1);
		}
		public float Dist(Vector3 p) => Len(p - Closest(p)) - r;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Collider() { Physics.Touch(); }
		internal override bool isEnabled => enabled;
		internal virtual Shape World() => Shape.Round(transform.position, transform.position, 0);
		static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
		internal Vector3 Extent(Vector3 size)
		{
			Vector3 s = transform.lossyScale;
			Quaternion q = transform.rotation;
			return (Abs(q * Vector3.right) * MathF.Abs(size.x * s.x) + Abs(q * Vector3.up) * MathF.Abs(size.y * s.y) + Abs(q * Vector3.forward) * MathF.Abs(size.z * s.z)) * 0.5f;
		}
	}

	/// <summary>Box as the axis-aligned box around its (rotated, scaled) world box.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Shape World()
		{
			Vector3 c = transform.TransformPoint(center), e = Extent(size);
			return new Shape { box = true, min = c - e, max = c + e };
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Shape World()
		{
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			return Shape.Round(c, c, radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z))));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		/// <summary>Axis: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;
		internal override Shape World()
		{
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
			float r = radius * MathF.Max(MathF.Abs(Shape.At(s, (direction + 1) % 3)), MathF.Abs(Shape.At(s, (direction + 2) % 3)));
			Vector3 w = transform.rotation * axis * MathF.Max(0, height * MathF.Abs(Shape.At(s, direction)) * 0.5f - r);
			return Shape.Round(c - w, c + w, r);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1;
		internal Vector3 accel;
		public Rigidbody() { Physics.Touch(); }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
	}

	/// <summary>Queries see enabled colliders on active objects (triggers too). Trigger and collision messages need a
	/// Rigidbody on one side (collisions: a non-kinematic one); they go to the collider's object and its Rigidbody's object.
	/// Exits are also sent when a collider is disabled, deactivated or destroyed. All layers collide.</summary>
	public static class Physics
	{
		const int DefaultRaycastLayers = ~4;
		const float Skin = 0.01f;
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static Dictionary<(Collider, Collider), Contact> pairs = new Dictionary<(Collider, Collider), Contact>(Same.it);
		struct Contact { public bool trig; public Rigidbody ra, rb; }
		/// <summary>Pairs by reference (destroyed objects compare equal to each other with ==).</summary>
		sealed class Same : IEqualityComparer<(Collider, Collider)>
		{
			public static readonly Same it = new Same();
			public bool Equals((Collider, Collider) x, (Collider, Collider) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
		}

		static Physics() { Engine.physicsStep = Step; }
		internal static void Touch() { }

		struct Entry { public Collider c; public Shape s; public Rigidbody rb; }
		static List<Entry> Gather()
		{
			var l = new List<Entry>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled) l.Add(new Entry { c = c, s = c.World(), rb = c.GetComponentInParent<Rigidbody>() });
			return l;
		}
		static IEnumerable<Collider> Candidates(int mask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) yield return c;
		}
		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic;

		internal static void Step(float dt)
		{
			var bodies = Object.FindObjectsOfType<Rigidbody>();
			if (bodies.Length == 0 && pairs.Count == 0) return;
			foreach (var rb in bodies)
			{
				if (rb.isKinematic) { rb.accel = Vector3.zero; continue; }
				rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.accel) * dt;
				rb.accel = Vector3.zero;
				rb.transform.position += rb.velocity * dt;
			}
			var list = Gather();
			// Push moving bodies out of the solid colliders they sank into; the velocity into the contact is removed.
			for (int i = 0; i < list.Count; i++)
			{
				var A = list[i];
				if (!Dynamic(A.rb) || A.c.isTrigger) continue;
				foreach (var B in list)
				{
					if (B.c.isTrigger || B.rb == A.rb || !Near(A.s, B.s, 0)) continue;
					float gap = Gap(A.s, B.s, out Vector3 pa, out Vector3 pb);
					if (gap >= 0) continue;
					Vector3 n = pa - pb;
					float depth = -gap, m = Shape.Len(n);
					if (m > 1e-5f) n /= m; else Mtv(A.s, B.s, out n, out depth);
					A.rb.transform.position += n * depth;
					float vn = Shape.Dot(A.rb.velocity, n);
					if (vn < 0) A.rb.velocity -= n * vn;
					A.s = A.c.World();
				}
				list[i] = A;
			}
			for (int i = 0; i < list.Count; i++) { var e = list[i]; e.s = e.c.World(); list[i] = e; }
			var now = new Dictionary<(Collider, Collider), Contact>(Same.it);
			for (int i = 0; i < list.Count; i++)
				for (int j = 0; j < list.Count && (object)list[i].rb != null; j++)
				{
					Entry A = list[i], B = list[j];
					if ((object)B.rb != null && j <= i || A.rb == B.rb) continue;
					bool trig = A.c.isTrigger || B.c.isTrigger;
					if (!trig && !Dynamic(A.rb) && !Dynamic(B.rb)) continue;
					if (!Near(A.s, B.s, Skin) || Gap(A.s, B.s, out _, out _) > Skin) continue;
					bool swap = pairs.ContainsKey((B.c, A.c));
					var key = swap ? (B.c, A.c) : (A.c, B.c);
					var ct = now[key] = new Contact { trig = trig, ra = swap ? B.rb : A.rb, rb = swap ? A.rb : B.rb };
					Send(key, ct, pairs.ContainsKey(key) ? "Stay" : "Enter");
				}
			foreach (var kv in pairs)
				if (!now.ContainsKey(kv.Key)) Send(kv.Key, kv.Value, "Exit");
			pairs = now;
		}

		static void Send((Collider a, Collider b) p, Contact ct, string phase)
		{
			Deliver(p.a, ct.ra, p.b, ct.trig, phase);
			Deliver(p.b, ct.rb, p.a, ct.trig, phase);
		}
		/// <summary>To the collider's object and its Rigidbody's object, those that are still there and active.</summary>
		static void Deliver(Collider self, Rigidbody rb, Collider other, bool trig, string phase)
		{
			object arg = trig ? other : new Collision { collider = other };
			string msg = (trig ? "OnTrigger" : "OnCollision") + phase;
			GameObject g = self ? self.gameObject : null;
			if (g != null && g.activeInHierarchy) g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			if (rb && rb.gameObject != g && rb.gameObject.activeInHierarchy) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		static bool Near(Shape a, Shape b, float skin) =>
			a.min.x <= b.max.x + skin && b.min.x <= a.max.x + skin && a.min.y <= b.max.y + skin && b.min.y <= a.max.y + skin
			&& a.min.z <= b.max.z + skin && b.min.z <= a.max.z + skin;

		/// <summary>Distance between the surfaces (negative when overlapping), by alternating closest points of the cores.</summary>
		static float Gap(Shape A, Shape B, out Vector3 pa, out Vector3 pb)
		{
			pa = A.Closest((B.min + B.max) * 0.5f);
			pb = B.Closest(pa);
			for (int k = 0; k < 12; k++) { pa = A.Closest(pb); pb = B.Closest(pa); }
			return Shape.Len(pa - pb) - A.r - B.r;
		}

		/// <summary>Smallest push of A's bounds out of B's bounds.</summary>
		static void Mtv(Shape A, Shape B, out Vector3 n, out float depth)
		{
			depth = float.MaxValue;
			n = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				Vector3 ax = i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward;
				float up = Shape.At(B.max, i) - Shape.At(A.min, i), down = Shape.At(A.max, i) - Shape.At(B.min, i);
				if (up < depth) { depth = up; n = ax; }
				if (down < depth) { depth = down; n = -ax; }
			}
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float len)
		{
			float t0 = 0, t1 = len;
			for (int i = 0; i < 3; i++)
			{
				if (MathF.Abs(Shape.At(d, i)) < 1e-9f) { if (Shape.At(o, i) < Shape.At(min, i) || Shape.At(o, i) > Shape.At(max, i)) return false; continue; }
				float a = (Shape.At(min, i) - Shape.At(o, i)) / Shape.At(d, i), b = (Shape.At(max, i) - Shape.At(o, i)) / Shape.At(d, i);
				t0 = MathF.Max(t0, MathF.Min(a, b));
				t1 = MathF.Min(t1, MathF.Max(a, b));
				if (t0 > t1) return false;
			}
			return true;
		}

		/// <summary>Sweeps a sphere (radius 0: a ray) by sphere tracing against each collider's exact distance.</summary>
		static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float radius, float max, int mask, bool keepStartInside)
		{
			var hits = new List<RaycastHit>();
			float dm = Shape.Len(dir);
			if (dm < 1e-9f) return hits;
			dir /= dm;
			Vector3 rr = new Vector3(radius, radius, radius);
			foreach (var c in Candidates(mask))
			{
				Shape s = c.World();
				if (!Slab(o, dir, s.min - rr, s.max + rr, max)) continue;
				if (s.Dist(o) - radius <= 0)
				{
					if (keepStartInside) hits.Add(new RaycastHit { collider = c, normal = -dir });
					continue;
				}
				float t = 0;
				for (int k = 0; k < 200 && t <= max; k++)
				{
					Vector3 p = o + dir * t;
					float d = s.Dist(p) - radius;
					if (d < 1e-4f)
					{
						Vector3 q = s.Closest(p), n = p - q;
						float m = Shape.Len(n);
						n = m > 1e-9f ? n / m : -dir;
						hits.Add(new RaycastHit { collider = c, point = q + n * s.r, normal = n, distance = t });
						break;
					}
					t += d;
				}
			}
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool any = false;
			foreach (var h in Cast(origin, direction, 0, maxDistance, layerMask, false))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
			=> Raycast(start, end - start, out hitInfo, Shape.Len(end - start), layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var r = new List<Collider>();
			foreach (var c in Candidates(layerMask)) if (c.World().Dist(position) <= radius) r.Add(c);
			return r.ToArray();
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
	}
}
