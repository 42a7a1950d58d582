// Stands in for the Unity engine's physics: rigidbodies moved by gravity, forces and drag each fixed step,
// sphere and (axis-aligned) box colliders with contacts, trigger and collision messages, raycasts and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Track keeps the colliders, rigidbodies and emitters in static lists. Step(dt) first moves
	/// each active, non-kinematic body by its pending force changes, gravity and drag. It then
	/// pushes overlapping pairs apart, removes the velocity that points into the contact, and sends
	/// Enter, Stay and Exit messages by comparing this step's contacts with the previous step's.
	/// Finally it reports emitter overlaps.
	/// </summary>
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		// The world volume: the box around the (rotated, scaled) unit box unless a subclass says otherwise.
		internal virtual Physics.Shape Shape() { return Physics.Box(transform, Vector3.zero, Vector3.one); }

		internal Rigidbody Body()
		{
			for (Transform t = transform; t is not null; t = t.par)
			{
				Rigidbody rb = t.go.rigidbody;
				if (rb is not null && !rb.destroyed) return rb;
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Physics.Shape Shape() { return Physics.Box(transform, center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Physics.Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Physics.Shape { sphere = true, c = transform.TransformPoint(center), r = radius * k };
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag = 0f, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		[NonSerialized] internal Vector3 dv, dw; // velocity changes from forces, applied at the next step

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: dv += force * (Engine.FixedStep / mass); break;
				case ForceMode.Acceleration: dv += force * Engine.FixedStep; break;
				case ForceMode.Impulse: dv += force / mass; break;
				default: dv += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		// The inertia is taken as the mass.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			Vector3 before = dv;
			AddForce(torque, mode);
			dw += dv - before;
			dv = before;
		}
	}

	/// <summary>
	/// Holds only the other collider, whereas Unity's Collision also reports the contact points and
	/// the relative velocity.
	/// </summary>
	public class Collision
	{
		Collider c;
		Rigidbody rb;
		internal Collision(Collider other) { c = other; rb = other.Body(); }

		public Collider collider { get { return c; } }
		// As in the engine, the other side's rigidbody object when it has one, else its collider's.
		public Transform transform { get { return rb is not null ? rb.transform : c.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}

	public struct RaycastHit
	{
		internal Vector3 p, n;
		internal float d;
		internal Collider c;

		public Vector3 point { get { return p; } }
		public Vector3 normal { get { return n; } }
		public float distance { get { return d; } }
		public Collider collider { get { return c; } }
		// As in the engine, the rigidbody's object when the collider has one.
		public Transform transform
		{
			get
			{
				Rigidbody rb = c is null ? null : c.Body();
				return rb is not null ? rb.transform : c?.transform;
			}
		}
	}

	public static class Physics
	{
		internal struct Shape { public bool sphere; public Vector3 c, h; public float r; }
		struct Contact { public Collider a, b; public bool trigger; }

		const float Skin = 0.01f; // a resting contact stays one contact
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly List<ParticleEmitter> emitters = new List<ParticleEmitter>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

		internal static void Track(Component c)
		{
			if (c is Collider col) colliders.Add(col);
			else if (c is Rigidbody rb) bodies.Add(rb);
			else if (c is ParticleEmitter pe) emitters.Add(pe);
		}

		internal static void Reset()
		{
			colliders.Clear(); bodies.Clear(); emitters.Clear(); ignored.Clear(); contacts.Clear();
		}

		static (int, int) Key(Collider a, Collider b) { return a.id < b.id ? (a.id, b.id) : (b.id, a.id); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(Key(collider1, collider2));
			else ignored.Remove(Key(collider1, collider2));
		}

		static List<Collider> Live()
		{
			colliders.RemoveAll(c => c.destroyed);
			return colliders.Where(c => c.go.act).ToList();
		}

		/// <summary>
		/// Unity collides the oriented box itself, so a rotated box is larger here: a unit cube
		/// turned 45° about y gets half extents of about 0.707 in x and z instead of 0.5.
		/// </summary>
		internal static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion q = t.rotation;
			Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
			return new Shape
			{
				c = t.TransformPoint(center),
				h = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z))
			};
		}

		// Penetration depth (negative: gap) and the normal pointing from b to a.
		static float Touch(Shape a, Shape b, out Vector3 n)
		{
			if (a.sphere && b.sphere)
			{
				Vector3 d = a.c - b.c;
				float m = d.magnitude;
				n = m > 1e-6f ? d / m : Vector3.up;
				return a.r + b.r - m;
			}
			if (a.sphere) return SphereBox(a, b, out n);
			if (b.sphere) { float p = SphereBox(b, a, out n); n = -n; return p; }
			Vector3 dd = a.c - b.c;
			return Least(new Vector3(a.h.x + b.h.x - Math.Abs(dd.x), a.h.y + b.h.y - Math.Abs(dd.y), a.h.z + b.h.z - Math.Abs(dd.z)), dd, out n);
		}

		// The axis of least overlap, signed along d.
		static float Least(Vector3 o, Vector3 d, out Vector3 n)
		{
			if (o.x <= o.y && o.x <= o.z) { n = new Vector3(d.x < 0 ? -1 : 1, 0, 0); return o.x; }
			if (o.y <= o.z) { n = new Vector3(0, d.y < 0 ? -1 : 1, 0); return o.y; }
			n = new Vector3(0, 0, d.z < 0 ? -1 : 1);
			return o.z;
		}

		// Normal from the box to the sphere.
		static float SphereBox(Shape s, Shape b, out Vector3 n)
		{
			Vector3 d = s.c - b.c;
			Vector3 q = new Vector3(Mathf.Clamp(d.x, -b.h.x, b.h.x), Mathf.Clamp(d.y, -b.h.y, b.h.y), Mathf.Clamp(d.z, -b.h.z, b.h.z));
			Vector3 diff = d - q;
			float m = diff.magnitude;
			if (m > 1e-6f) { n = diff / m; return s.r - m; }
			return s.r + Least(new Vector3(b.h.x - Math.Abs(d.x), b.h.y - Math.Abs(d.y), b.h.z - Math.Abs(d.z)), d, out n);
		}

		internal static void Step(float dt)
		{
			bodies.RemoveAll(b => b.destroyed);
			foreach (Rigidbody rb in bodies.Where(b => b.go.act).ToList())
			{
				if (rb.isKinematic) { rb.dv = rb.dw = Vector3.zero; continue; }
				Vector3 v = rb.velocity + rb.dv;
				if (rb.useGravity) v += gravity * dt;
				rb.velocity = v * Math.Max(0f, 1f - rb.drag * dt);
				Vector3 w = (rb.angularVelocity + rb.dw) * Math.Max(0f, 1f - rb.angularDrag * dt);
				if (w.magnitude > 7f) w = w.normalized * 7f;
				rb.angularVelocity = rb.freezeRotation ? Vector3.zero : w;
				rb.dv = rb.dw = Vector3.zero;
				Transform t = rb.transform;
				t.position += rb.velocity * dt;
				if (rb.angularVelocity.sqrMagnitude > 0)
					t.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
			}

			List<Collider> live = Live();
			var shapes = live.ToDictionary(c => c, c => c.Shape());
			var body = live.ToDictionary(c => c, c => c.Body());
			var now = new Dictionary<(int, int), Contact>();
			foreach (Collider a in live)
			{
				Rigidbody ra = body[a];
				if (ra is null) continue;
				foreach (Collider b in live)
				{
					Rigidbody rb = body[b];
					if (ReferenceEquals(a, b) || ReferenceEquals(ra, rb) || rb is not null && b.id < a.id) continue;
					var key = Key(a, b);
					if (ignored.Contains(key)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = !ra.isKinematic, dynB = rb is not null && !rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					float pen = Touch(shapes[a], shapes[b], out Vector3 n);
					if (pen < -Skin) continue;
					now[key] = new Contact { a = a, b = b, trigger = trigger };
					if (trigger) continue;
					if (pen > 0)
					{
						if (dynA && dynB) { Push(ra, n * (pen / 2), live, body, shapes); Push(rb, n * (-pen / 2), live, body, shapes); }
						else if (dynA) Push(ra, n * pen, live, body, shapes);
						else Push(rb, n * -pen, live, body, shapes);
					}
					// Only the velocity into the other collider is removed, so there is no
					// friction or bounce, unlike Unity, where the colliders' physic materials
					// supply both.
					if (dynA) Stop(ra, -n);
					if (dynB) Stop(rb, n);
				}
			}

			foreach (var kv in now)
			{
				string phase = contacts.TryGetValue(kv.Key, out Contact old) && old.trigger == kv.Value.trigger ? "Stay" : "Enter";
				Notify(kv.Value, phase);
			}
			var alive = new HashSet<Collider>(live);
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key) && alive.Contains(kv.Value.a) && alive.Contains(kv.Value.b)) Notify(kv.Value, "Exit");
			contacts = now;

			emitters.RemoveAll(e => e.destroyed);
			// No particles exist here: a hit is any overlap between a collider on the emitter's
			// own object and another object's collider, whereas Unity tests the emitted particles
			// themselves.
			foreach (ParticleEmitter pe in emitters.Where(e => e.go.act && e.emit).ToList())
			{
				var hit = new List<GameObject>();
				foreach (Collider a in live.Where(c => ReferenceEquals(c.go, pe.go)))
					foreach (Collider b in live)
						if (!ReferenceEquals(b.go, pe.go) && !ignored.Contains(Key(a, b)) && Touch(shapes[a], shapes[b], out _) >= 0 && !hit.Contains(b.go))
							hit.Add(b.go);
				foreach (GameObject other in hit) pe.go.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Push(Rigidbody rb, Vector3 delta, List<Collider> live, Dictionary<Collider, Rigidbody> body, Dictionary<Collider, Shape> shapes)
		{
			rb.transform.position += delta;
			foreach (Collider c in live)
				if (ReferenceEquals(body[c], rb)) { Shape s = shapes[c]; s.c += delta; shapes[c] = s; }
		}

		// Removes the part of the velocity that points along into.
		static void Stop(Rigidbody rb, Vector3 into)
		{
			float vn = Vector3.Dot(rb.velocity, into);
			if (vn > 0) rb.velocity -= into * vn;
		}

		static void Notify(Contact c, string phase)
		{
			if (c.trigger)
			{
				Receivers(c.a, "OnTrigger" + phase, c.b);
				Receivers(c.b, "OnTrigger" + phase, c.a);
			}
			else
			{
				Receivers(c.a, "OnCollision" + phase, new Collision(c.b));
				Receivers(c.b, "OnCollision" + phase, new Collision(c.a));
			}
		}

		// A contact message goes to the collider's object and to its rigidbody's object.
		static void Receivers(Collider c, string message, object arg)
		{
			var gos = new List<GameObject> { c.go };
			Rigidbody rb = c.Body();
			if (rb is not null && !ReferenceEquals(rb.go, c.go)) gos.Add(rb.go);
			Engine.SendMessage(gos, message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0) return false;
			bool found = false;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				if (Ray(origin, dir, c.Shape(), out float t, out Vector3 n) && t <= distance)
				{
					distance = t;
					hitInfo = new RaycastHit { p = origin + dir * t, n = n, d = t, c = c };
					found = true;
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = ~(1 << 2))
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var probe = new Shape { sphere = true, c = position, r = radius };
			return Live().Where(c => (layerMask & (1 << c.go.layer)) != 0 && Touch(probe, c.Shape(), out _) >= 0).ToArray();
		}

		// The entry point of a ray into a volume; a ray starting inside a volume does not hit it.
		static bool Ray(Vector3 o, Vector3 d, Shape s, out float t, out Vector3 n)
		{
			n = Vector3.zero;
			t = 0;
			if (s.sphere)
			{
				Vector3 oc = o - s.c;
				float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - s.r * s.r, disc = b * b - cc;
				if (cc <= 0 || disc < 0) return false;
				t = -b - (float)Math.Sqrt(disc);
				n = (o + d * t - s.c) / s.r;
				return t >= 0;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float ci = i == 0 ? s.c.x : i == 1 ? s.c.y : s.c.z, hi = i == 0 ? s.h.x : i == 1 ? s.h.y : s.h.z;
				if (Math.Abs(di) < 1e-8f)
				{
					if (oi < ci - hi || oi > ci + hi) return false;
					continue;
				}
				float t1 = (ci - hi - oi) / di, t2 = (ci + hi - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin)
				{
					tmin = t1;
					n = new Vector3(i == 0 ? -Math.Sign(di) : 0, i == 1 ? -Math.Sign(di) : 0, i == 2 ? -Math.Sign(di) : 0);
				}
				tmax = Math.Min(tmax, t2);
			}
			t = tmin;
			return tmin <= tmax && tmin >= -1e-4f; // an origin on the surface (to rounding) hits it
		}
	}
}
