// Stand-in for the Unity engine: colliders, rigidbodies, their fixed-step simulation with contact messages, and Physics queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		/// <summary>
		/// The collider's transform is returned even when the collider belongs to a rigidbody on a
		/// parent object; Unity returns the rigidbody's transform in that case.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		/// <summary>
		/// Here transform and gameObject come from the hit collider. Unity returns the rigidbody's
		/// transform and object instead when the hit collider has a rigidbody.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}

		public abstract Bounds bounds { get; }

		/// <summary>The ray against this collider alone, whatever its layer.</summary>
		public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float distance);

		internal bool Usable { get { return enabled && !m_bDestroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				Vector3 e = size * 0.5f;
				for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Matrix4x4 to_local = transform.worldToLocalMatrix;
			Vector3 o = to_local.MultiplyPoint3x4(ray.origin);
			Vector3 d = to_local.MultiplyVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b) { float s = a; a = b; b = s; }
				if (a > t0) { t0 = a; axis = i; }
				if (b < t1) t1 = b;
				if (t0 > t1) return false;
			}
			if (t1 < 0) return false;
			// In this stub, a ray that starts inside the box hits at distance 0. Unity's raycasts
			// do not detect a collider that contains the ray's origin.
			float t = t0 < 0 ? 0 : t0;
			Vector3 world_point = transform.TransformPoint(o + d * t);
			float dist = Vector3.Distance(ray.origin, world_point);
			if (dist > distance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1 : 1;
			hitInfo = new RaycastHit { point = world_point, normal = transform.TransformDirection(n).normalized, distance = dist, collider = this };
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal float World_Radius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal Vector3 World_Center { get { return transform.TransformPoint(center); } }

		public override Bounds bounds { get { return new Bounds(World_Center, Vector3.one * World_Radius * 2); } }

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 c = World_Center;
			float r = World_Radius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float k = oc.sqrMagnitude - r * r;
			float disc = b * b - k;
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			// In this stub, an origin inside the sphere (k <= 0) gives a hit at distance 0 with a
			// normal against the ray. Unity does not report a collider that contains the ray's
			// origin.
			if (t < 0) t = k <= 0 ? 0 : -b + Mathf.Sqrt(disc);
			if (t < 0 || t > distance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = t == 0 ? -ray.direction : (ray.GetPoint(t) - c).normalized, distance = t, collider = this };
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public float maxAngularVelocity = 7;
		[System.NonSerialized] internal Vector3 m_Velocity, m_Angular_Velocity;
		[System.NonSerialized] internal bool m_bSleeping;
		[System.NonSerialized] internal float m_fSlow_Time;

		/// <summary>Setting a speed above the sleep threshold wakes the body.</summary>
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; if (value.sqrMagnitude > Physics.Sleep_Speed2) WakeUp(); } }
		public Vector3 angularVelocity { get { return m_Angular_Velocity; } set { m_Angular_Velocity = value; if (value.sqrMagnitude > Physics.Sleep_Speed2) WakeUp(); } }

		public void Sleep() { m_bSleeping = true; m_Velocity = Vector3.zero; m_Angular_Velocity = Vector3.zero; }
		public void WakeUp() { m_bSleeping = false; m_fSlow_Time = 0; }
		public bool IsSleeping() { return m_bSleeping; }

		static Vector3 Change(Vector3 v, ForceMode mode, float m)
		{
			float dt = Time.fixedDeltaTime;
			return mode == ForceMode.Force ? v * (dt / m) : mode == ForceMode.Acceleration ? v * dt : mode == ForceMode.Impulse ? v / m : v;
		}
		/// <summary>A scalar inertia: a solid sphere as large as the body's colliders.</summary>
		float Inertia()
		{
			float r = 0;
			foreach (Collider c in GetComponentsInChildren<Collider>()) if (c.attachedRigidbody == this) r = Mathf.Max(r, c.bounds.extents.magnitude);
			return 0.4f * mass * (r > 0.05f ? r * r : 0.25f);
		}

		public void AddForce(Vector3 force, ForceMode mode) { if (isKinematic) return; WakeUp(); m_Velocity += Change(force, mode, mass); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (isKinematic) return; WakeUp(); m_Angular_Velocity += Change(torque, mode, Inertia()); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); AddTorque(Vector3.Cross(position - transform.position, force), mode); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0, ForceMode.Force); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
		/// <summary>Pushes away from the explosion (lowered by upwardsModifier), fading to nothing at the radius; radius 0 does not fade.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 c = transform.position;
			float dist = Vector3.Distance(c, explosionPosition);
			if (explosionRadius > 0 && dist > explosionRadius) return;
			Vector3 dir = (c - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			if (dir == Vector3.zero) dir = Vector3.up;
			AddForce(dir * (explosionForce * (explosionRadius > 0 ? 1 - dist / explosionRadius : 1)), mode);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<long> s_Ignored = new HashSet<long>();

		internal static IEnumerable<Collider> All_Colliders()
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Usable) yield return c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in All_Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in All_Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				// This tests each collider's world-aligned bounds, not its shape. A sphere, or a
				// rotated box, is therefore returned when the query sphere only reaches a corner
				// of its bounds. Unity tests the collider's real shape.
				Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((closest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		static long Pair_Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}
		/// <summary>The project's layer collision matrix: pairs of layers that never touch.</summary>
		static readonly HashSet<int> s_Ignored_Layers = new HashSet<int>();
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
			if (ignore) s_Ignored_Layers.Add(key); else s_Ignored_Layers.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignored_Layers.Contains(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2)); }
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { if (ignore) s_Ignored.Add(Pair_Key(a, b)); else s_Ignored.Remove(Pair_Key(a, b)); }
		internal static bool Ignored(Collider a, Collider b) { return s_Ignored.Contains(Pair_Key(a, b)) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer); }

		// ---- simulation ------------------------------------------------------------------------

		internal const float Sleep_Speed2 = 0.14f * 0.14f, Skin = 0.01f, Friction = 0.6f;
		const float Sleep_Delay = 0.4f;

		/// <summary>Two touching colliders: the normal points from b to a, depth is how far they overlap.</summary>
		class Contact { public Collider a, b; public Vector3 point, normal; public float depth; public bool trigger; }
		static Dictionary<long, Contact> s_Touching = new Dictionary<long, Contact>();
		static readonly Dictionary<long, Contact> s_Swept = new Dictionary<long, Contact>();

		static bool Dynamic(Rigidbody r) { return r != null && !r.isKinematic; }
		static Vector3 Velocity(Rigidbody r) { return Dynamic(r) ? r.m_Velocity : Vector3.zero; }
		/// <summary>Bodies held by a joint stay where they are (joints are not simulated).</summary>
		static bool Held(Rigidbody r) { return r.GetComponent<Joint>() != null; }
		static float Inverse_Mass(Rigidbody r) { return Dynamic(r) && !r.m_bSleeping && !Held(r) ? 1 / Mathf.Max(r.mass, 1e-4f) : 0; }
		static bool Related(Collider a, Collider b) { return a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform); }

		/// <summary>One fixed step: move the awake bodies (sweeping the fast ones), resolve contacts, send the messages.</summary>
		internal static void Simulate(float dt)
		{
			List<Collider> cols = new List<Collider>(All_Colliders());
			Rigidbody[] owner = new Rigidbody[cols.Count];
			Dictionary<Rigidbody, List<Collider>> own = new Dictionary<Rigidbody, List<Collider>>();
			for (int i = 0; i < cols.Count; i++)
			{
				Rigidbody r = owner[i] = cols[i].attachedRigidbody;
				if (r != null) { if (!own.ContainsKey(r)) own[r] = new List<Collider>(); own[r].Add(cols[i]); }
			}
			s_Swept.Clear();
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody r in bodies)
			{
				if (r.isKinematic || r.m_bSleeping) continue;
				if (Held(r)) { r.m_Velocity = r.m_Angular_Velocity = Vector3.zero; continue; }
				Vector3 v = r.m_Velocity = (r.useGravity ? r.m_Velocity + gravity * dt : r.m_Velocity) * Mathf.Clamp01(1 - r.drag * dt);
				Vector3 w = r.m_Angular_Velocity * Mathf.Clamp01(1 - r.angularDrag * dt);
				r.m_Angular_Velocity = w = Vector3.ClampMagnitude(w, r.maxAngularVelocity);
				List<Collider> mine;
				Vector3 step = own.TryGetValue(r, out mine) ? Sweep(r, mine, cols, v * dt) : v * dt;
				r.transform.position += step;
				float a = w.magnitude;
				if (a > 1e-6f) r.transform.rotation = Quaternion.AngleAxis(a * dt * Mathf.Rad2Deg, w / a) * r.transform.rotation;
			}

			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].bounds; bounds[i].Expand(Skin * 2); }
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<Contact> enters = new List<Contact>(), exits = new List<Contact>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = owner[i], rb = owner[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || !trigger && !Dynamic(ra) && !Dynamic(rb)) continue; // the same body, static-static, or no dynamic body
					long key = Pair_Key(a, b);
					Contact c;
					if (s_Swept.TryGetValue(key, out c)) { if (c.a != a) c = new Contact { a = a, b = b, point = c.point, normal = -c.normal }; }
					else if (!bounds[i].Intersects(bounds[j]) || Ignored(a, b) || Related(a, b) || (c = Touch(a, b)) == null) continue;
					c.trigger = trigger;
					now[key] = c;
					if (!trigger) Respond(c, ra, rb);
					if (!s_Touching.ContainsKey(key)) enters.Add(c);
				}
			}
			foreach (KeyValuePair<long, Contact> p in s_Touching)
			{
				if (p.Value.trigger && !now.ContainsKey(p.Key) && p.Value.a.Usable && p.Value.b.Usable && !Ignored(p.Value.a, p.Value.b)) exits.Add(p.Value);
			}
			s_Touching = now;

			foreach (Rigidbody r in bodies)
			{
				if (r.isKinematic || r.m_bSleeping || Held(r)) continue; // slow for Sleep_Delay seconds: asleep (a held body stays awake to fall when let go)
				if (r.m_Velocity.sqrMagnitude > Sleep_Speed2 || r.m_Angular_Velocity.sqrMagnitude > Sleep_Speed2) r.m_fSlow_Time = 0;
				else if ((r.m_fSlow_Time += dt) >= Sleep_Delay) r.Sleep();
			}

			// The stub sends only OnCollisionEnter for collisions and OnTriggerEnter/OnTriggerExit
			// for triggers. Unity also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
			foreach (Contact c in enters)
			{
				if (c.trigger) { Send(c.a, "OnTriggerEnter", c.b); Send(c.b, "OnTriggerEnter", c.a); continue; }
				Send(c.a, "OnCollisionEnter", Make_Collision(c.b, c.point, c.normal));
				Send(c.b, "OnCollisionEnter", Make_Collision(c.a, c.point, -c.normal));
			}
			foreach (Contact c in exits) { Send(c.a, "OnTriggerExit", c.b); Send(c.b, "OnTriggerExit", c.a); }
		}

		/// <summary>Continuous detection: a ray from the body's collider along its step; stops at the first solid hit.</summary>
		static Vector3 Sweep(Rigidbody r, List<Collider> mine, List<Collider> cols, Vector3 step)
		{
			Collider me = mine.Find(c => !c.isTrigger) ?? mine[0];
			Bounds b = me.bounds;
			SphereCollider sphere = me as SphereCollider;
			float radius = sphere != null ? sphere.World_Radius : Mathf.Min(b.extents.x, Mathf.Min(b.extents.y, b.extents.z)), len = step.magnitude;
			if (len <= radius) return step;
			Ray ray = new Ray(sphere != null ? sphere.World_Center : b.center, step);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in cols)
			{
				RaycastHit h;
				if (mine.Contains(c) || Ignored(me, c) || Related(me, c)) continue;
				if (c.Raycast(ray, out h, len + radius) && h.distance > 1e-4f) hits.Add(h);
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			foreach (RaycastHit h in hits)
			{
				s_Swept[Pair_Key(me, h.collider)] = new Contact { a = me, b = h.collider, point = h.point, normal = h.normal };
				if (!me.isTrigger && !h.collider.isTrigger) return ray.direction * Mathf.Max(0, h.distance - radius);
			}
			return step;
		}

		/// <summary>Pushes the movable side(s) out along the normal and removes the approaching speed (with friction).</summary>
		static void Respond(Contact c, Rigidbody ra, Rigidbody rb)
		{
			float vn = Vector3.Dot(Velocity(ra) - Velocity(rb), c.normal);
			foreach (Rigidbody r in new Rigidbody[] { ra, rb }) if (Dynamic(r) && r.m_bSleeping && (c.depth > Skin || vn < -0.28f)) r.WakeUp();
			float wa = Inverse_Mass(ra), wb = Inverse_Mass(rb), w = wa + wb;
			if (w <= 0) return;
			if (c.depth > 0 && wa > 0) ra.transform.position += c.normal * (c.depth * wa / w);
			if (c.depth > 0 && wb > 0) rb.transform.position -= c.normal * (c.depth * wb / w);
			if (vn >= 0) return;
			Vector3 vt = Velocity(ra) - Velocity(rb) - c.normal * vn; // friction takes off up to Friction * the normal change
			float t = vt.magnitude;
			Vector3 dv = -c.normal * vn - (t > 1e-6f ? vt * (Mathf.Min(t, -vn * Friction) / t) : Vector3.zero);
			if (wa > 0) { ra.m_Velocity += dv * (wa / w); ra.m_Angular_Velocity *= 0.95f; }
			if (wb > 0) { rb.m_Velocity -= dv * (wb / w); rb.m_Angular_Velocity *= 0.95f; }
		}

		static Collision Make_Collision(Collider other, Vector3 point, Vector3 normal)
		{
			ContactPoint p = new ContactPoint { point = point, normal = normal };
			return new Collision { collider = other, contacts = new ContactPoint[] { p } };
		}

		/// <summary>To the collider's object and, when it is another, to its rigidbody's object.</summary>
		static void Send(Collider to, string message, object arg)
		{
			GameObject go = to.gameObject;
			Rigidbody r = to.attachedRigidbody;
			if (!go.m_bDestroyed) go.Send_Event(message, arg, SendMessageOptions.DontRequireReceiver);
			if (r != null && r.gameObject != go && !r.gameObject.m_bDestroyed) r.gameObject.Send_Event(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// ---- overlap tests: spheres and oriented boxes (other colliders as their world bounds) ----

		struct Shape { public bool sphere; public Vector3 c, e; public float r; public Vector3[] ax; }

		static Shape Shape_Of(Collider col)
		{
			SphereCollider s = col as SphereCollider;
			if (s != null) return new Shape { sphere = true, c = s.World_Center, r = s.World_Radius };
			BoxCollider box = col as BoxCollider;
			if (box == null) return new Shape { c = col.bounds.center, e = col.bounds.extents, ax = new Vector3[] { Vector3.right, Vector3.up, Vector3.forward } };
			Quaternion q = box.transform.rotation;
			Vector3 ls = box.transform.lossyScale;
			return new Shape { c = box.transform.TransformPoint(box.center), e = Vector3.Scale(box.size * 0.5f, new Vector3(Mathf.Abs(ls.x), Mathf.Abs(ls.y), Mathf.Abs(ls.z))), ax = new Vector3[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward } };
		}

		static Contact Touch(Collider a, Collider b)
		{
			Shape sa = Shape_Of(a), sb = Shape_Of(b);
			Contact c = new Contact { a = a, b = b };
			if (sa.sphere && sb.sphere)
			{
				Vector3 d = sa.c - sb.c;
				float m = d.magnitude;
				c.normal = m > 1e-6f ? d / m : Vector3.up;
				c.depth = sa.r + sb.r - m;
				c.point = sb.c + c.normal * sb.r;
			}
			else if (sa.sphere) Sphere_Box(sa, sb, c);
			else if (sb.sphere) { Sphere_Box(sb, sa, c); c.normal = -c.normal; }
			else if (!Box_Box(sa, sb, c)) return null;
			return c.depth > -Skin ? c : null;
		}

		/// <summary>Normal from the box to the sphere; the point is on the box's surface.</summary>
		static void Sphere_Box(Shape s, Shape b, Contact c)
		{
			Vector3 d = s.c - b.c, q = b.c, face = Vector3.up;
			bool inside = true;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float l = Vector3.Dot(d, b.ax[i]), cl = Mathf.Clamp(l, -b.e[i], b.e[i]);
				if (l != cl) inside = false;
				q += b.ax[i] * cl;
				if (b.e[i] - Mathf.Abs(l) < best) { best = b.e[i] - Mathf.Abs(l); face = l >= 0 ? b.ax[i] : -b.ax[i]; }
			}
			if (inside) { c.normal = face; c.depth = s.r + best; c.point = s.c + face * best; return; }
			float m = (s.c - q).magnitude;
			c.normal = m > 1e-6f ? (s.c - q) / m : face;
			c.depth = s.r - m;
			c.point = q;
		}

		/// <summary>Separating axes; the point is the mean of the corners inside the other box (moved to the middle of the overlap), else between the deepest corners.</summary>
		static bool Box_Box(Shape a, Shape b, Contact c)
		{
			Vector3 d = a.c - b.c;
			c.depth = float.MaxValue;
			for (int k = 0; k < 15; k++)
			{
				Vector3 l = k < 3 ? a.ax[k] : k < 6 ? b.ax[k - 3] : Vector3.Cross(a.ax[(k - 6) / 3], b.ax[(k - 6) % 3]);
				if (l.sqrMagnitude < 1e-6f) continue;
				l.Normalize();
				float dist = Vector3.Dot(d, l), o = Extent(a, l) + Extent(b, l) - Mathf.Abs(dist);
				if (o < -Skin) return false;
				if (o < c.depth - (k < 6 ? 0 : 1e-3f)) { c.depth = o; c.normal = dist >= 0 ? l : -l; }
			}
			Vector3 sum = Vector3.zero;
			int n = Corners_Inside(a, b, c.normal * (c.depth * 0.5f), ref sum) + Corners_Inside(b, a, c.normal * (c.depth * -0.5f), ref sum);
			c.point = n > 0 ? sum / n : (Support(a, -c.normal) + Support(b, c.normal)) * 0.5f;
			return true;
		}
		static float Extent(Shape s, Vector3 l) { float r = 0; for (int i = 0; i < 3; i++) r += s.e[i] * Mathf.Abs(Vector3.Dot(s.ax[i], l)); return r; }
		static Vector3 Support(Shape s, Vector3 dir) { Vector3 p = s.c; for (int i = 0; i < 3; i++) p += s.ax[i] * (Vector3.Dot(s.ax[i], dir) >= 0 ? s.e[i] : -s.e[i]); return p; }
		static int Corners_Inside(Shape s, Shape box, Vector3 shift, ref Vector3 sum)
		{
			int n = 0;
			for (int k = 0; k < 8; k++)
			{
				Vector3 p = s.c + s.ax[0] * ((k & 1) == 0 ? -s.e.x : s.e.x) + s.ax[1] * ((k & 2) == 0 ? -s.e.y : s.e.y) + s.ax[2] * ((k & 4) == 0 ? -s.e.z : s.e.z);
				bool inside = true;
				for (int i = 0; i < 3 && inside; i++) inside = Mathf.Abs(Vector3.Dot(p - box.c, box.ax[i])) <= box.e[i] + Skin;
				if (inside) { sum += p + shift; n++; }
			}
			return n;
		}

		internal static void Reset() { s_Ignored.Clear(); s_Ignored_Layers.Clear(); s_Touching.Clear(); s_Swept.Clear(); gravity = new Vector3(0, -9.81f, 0); }
	}
}
