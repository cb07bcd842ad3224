// Stand-in for Unity's 2D physics: box and circle colliders as world shapes, Rigidbody2D bodies
// moved under gravity each frame, OnTriggerEnter2D when two shapes start to overlap, and the
// Physics2D queries (ray, circle, area) by geometry and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		public bool OverlapPoint(Vector2 point) {
			return Contains(point);
		}

		// Counts for physics: enabled, on an active object of the level.
		internal bool Live {
			get { return isActiveAndEnabled && go.inLevel; }
		}

		internal Vector2 Center() {
			return transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
		}

		internal virtual bool IsCircle { get { return false; } }

		// Half width and height for a box; the radius (in x) for a circle.
		internal virtual Vector2 Extents() {
			return Vector2.zero;
		}

		internal bool Contains(Vector2 p) {
			Vector2 c = Center();
			Vector2 e = Extents();
			if (IsCircle) {
				return (p - c).magnitude <= e.x;
			}
			return Math.Abs(p.x - c.x) <= e.x && Math.Abs(p.y - c.y) <= e.y;
		}

		internal Rect Bounds() {
			Vector2 c = Center();
			Vector2 e = Extents();
			float ey = IsCircle ? e.x : e.y;
			return new Rect(c.x - e.x, c.y - ey, 2 * e.x, 2 * ey);
		}

		// The body this collider moves with: on its object or the nearest parent.
		internal Rigidbody2D Body() {
			for (Transform t = transform; t != null; t = t.parentTr) {
				Rigidbody2D b = t.go.GetComponent<Rigidbody2D>();
				if ((object)b != null) {
					return b;
				}
			}
			return null;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Extents() {
			Vector3 s = transform.lossyScale;
			return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override bool IsCircle { get { return true; } }

		internal override Vector2 Extents() {
			Vector3 s = transform.lossyScale;
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return new Vector2(r, r);
		}
	}

	// Not kinematic: falls under gravityScale and moves by its velocity every frame.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;

		public void AddForce(Vector2 force) {
			velocity += force * Time.fixedDeltaTime;
		}
	}

	public struct RaycastHit2D {
		Collider2D hitCollider;

		internal RaycastHit2D(Collider2D collider) {
			hitCollider = collider;
		}

		public Collider2D collider { get { return hitCollider; } }
	}

	public static class Physics2D {
		public const int AllLayers = -1;
		// Every layer but "Ignore Raycast".
		public const int DefaultRaycastLayers = -5;

		// Pairs of colliders (by instance id) that overlapped at the last step.
		static HashSet<long> touching = new HashSet<long>();

		static List<Collider2D> Live(int layerMask) {
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in World.colliders) {
				if (c.Live && (layerMask & (1 << c.go.layer)) != 0) {
					list.Add(c);
				}
			}
			return list;
		}

		// The nearest collider along the ray within distance; one holding the origin is hit at 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Vector2 d = direction.normalized;
			Collider2D best = null;
			float bestT = distance;
			foreach (Collider2D c in Live(layerMask)) {
				float t = RayEntry(c, origin, d);
				if (t >= 0 && t <= bestT) {
					if (best == null || t < bestT) {
						best = c;
						bestT = t;
					}
				}
			}
			if (best == null) {
				return new RaycastHit2D();
			}
			return new RaycastHit2D(best);
		}

		// Distance along the ray to where it enters the shape, 0 if it starts inside, -1 for a miss.
		static float RayEntry(Collider2D c, Vector2 o, Vector2 d) {
			if (c.Contains(o)) {
				return 0;
			}
			Vector2 center = c.Center();
			Vector2 e = c.Extents();
			if (c.IsCircle) {
				Vector2 m = o - center;
				float b = m.x * d.x + m.y * d.y;
				float cc = m.x * m.x + m.y * m.y - e.x * e.x;
				float disc = b * b - cc;
				if (disc < 0) {
					return -1;
				}
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0 ? t : -1;
			}
			float tMin = 0;
			float tMax = float.PositiveInfinity;
			if (!Slab(o.x, d.x, center.x - e.x, center.x + e.x, ref tMin, ref tMax)) {
				return -1;
			}
			if (!Slab(o.y, d.y, center.y - e.y, center.y + e.y, ref tMin, ref tMax)) {
				return -1;
			}
			return tMin;
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax) {
			if (Math.Abs(d) < 1e-8f) {
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d;
			float t2 = (max - o) / d;
			if (t1 > t2) {
				float s = t1;
				t1 = t2;
				t2 = s;
			}
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
			foreach (Collider2D c in Live(layerMask)) {
				if (CircleTouches(c, point, radius)) {
					return c;
				}
			}
			return null;
		}

		// Every collider (but those on "Ignore Raycast") touching the rectangle with corners pointA
		// and pointB.
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) {
			Vector2 center = (pointA + pointB) / 2;
			Vector2 half = new Vector2(Math.Abs(pointA.x - pointB.x) / 2, Math.Abs(pointA.y - pointB.y) / 2);
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Live(DefaultRaycastLayers)) {
				if (BoxTouches(c, center, half)) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		static bool CircleTouches(Collider2D c, Vector2 p, float r) {
			Vector2 center = c.Center();
			Vector2 e = c.Extents();
			if (c.IsCircle) {
				return (p - center).magnitude <= r + e.x;
			}
			float nx = Math.Max(center.x - e.x, Math.Min(p.x, center.x + e.x));
			float ny = Math.Max(center.y - e.y, Math.Min(p.y, center.y + e.y));
			return (p - new Vector2(nx, ny)).magnitude <= r;
		}

		static bool BoxTouches(Collider2D c, Vector2 center, Vector2 half) {
			if (c.IsCircle) {
				Vector2 p = c.Center();
				float nx = Math.Max(center.x - half.x, Math.Min(p.x, center.x + half.x));
				float ny = Math.Max(center.y - half.y, Math.Min(p.y, center.y + half.y));
				return (p - new Vector2(nx, ny)).magnitude <= c.Extents().x;
			}
			Vector2 cc = c.Center();
			Vector2 e = c.Extents();
			return Math.Abs(cc.x - center.x) <= e.x + half.x && Math.Abs(cc.y - center.y) <= e.y + half.y;
		}

		static bool Overlaps(Collider2D a, Collider2D b) {
			if (a.IsCircle) {
				return CircleTouches(b, a.Center(), a.Extents().x);
			}
			return BoxTouches(b, a.Center(), a.Extents());
		}

		// Moves the bodies, then sends OnTriggerEnter2D to both objects of each pair that has
		// started to overlap, where at least one of the two moves with a Rigidbody2D.
		internal static void Step() {
			float dt = Time.deltaTime;
			foreach (Rigidbody2D b in World.bodies) {
				if (b.destroyed || b.isKinematic || !b.go.activeInHierarchy) {
					continue;
				}
				b.velocity.y += -9.81f * b.gravityScale * dt;
				b.transform.position += new Vector3(b.velocity.x * dt, b.velocity.y * dt, 0);
			}
			List<Collider2D> live = Live(AllLayers);
			Rigidbody2D[] owners = new Rigidbody2D[live.Count];
			for (int i = 0; i < live.Count; i++) {
				owners[i] = live[i].Body();
			}
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> entered = new List<Collider2D[]>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if ((object)owners[i] == null && (object)owners[j] == null) {
						continue;
					}
					if ((object)owners[i] == (object)owners[j] || (object)live[i].go == (object)live[j].go) {
						continue;
					}
					if (!Overlaps(live[i], live[j])) {
						continue;
					}
					long key = ((long)Math.Min(live[i].id, live[j].id) << 32) | (uint)Math.Max(live[i].id, live[j].id);
					now.Add(key);
					if (!touching.Contains(key)) {
						entered.Add(new Collider2D[] { live[i], live[j] });
					}
				}
			}
			touching = now;
			foreach (Collider2D[] pair in entered) {
				SendTrigger(pair[0], pair[1]);
				SendTrigger(pair[1], pair[0]);
			}
		}

		static void SendTrigger(Collider2D self, Collider2D other) {
			if (self.destroyed || !self.go.activeInHierarchy) {
				return;
			}
			foreach (Component c in self.go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) {
					World.Send(b, "OnTriggerEnter2D", other);
				}
			}
		}

		internal static void Reset() {
			touching.Clear();
		}
	}
}
