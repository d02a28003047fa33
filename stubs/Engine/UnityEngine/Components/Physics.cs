// Stand-in for the Unity engine: UnityEngine.Rigidbody, Collider, BoxCollider, Joint, SpringJoint, Collision, ContactPoint, RaycastHit and Physics.
// No simulation (nothing moves by itself); each fixed step sends the trigger and collision messages of the boxes that meet, and the queries test the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		public void MovePosition(Vector3 position) { this.position = position; }
		public void MoveRotation(Quaternion rot) { rotation = rot; }

		// Nothing is simulated, so a force moves nothing.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class SpringJoint : Joint
	{
	}

	// A collider is a box in its object's space; the plain one is a point at the object's origin.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		public Bounds bounds { get { return Renderer.WorldBounds(transform, LocalBox); } }

		// The body this collider moves with: its own object's or the nearest parent's.
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal Vector3 Center { get { return transform.TransformPoint(LocalBox.center); } }

		// The box in world space: its centre, its three unit axes and its half length along each.
		internal (Vector3 c, Vector3[] axes, float[] half) WorldBox()
		{
			Quaternion r = transform.rotation;
			Vector3 s = transform.lossyScale, e = LocalBox.extents;
			return (Center, new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
				new[] { Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z) });
		}

		// Whether two boxes meet (or touch): no axis among their faces' normals and their edges' crosses separates them.
		internal bool Meets(Collider other)
		{
			var a = WorldBox();
			var b = other.WorldBox();
			Vector3 d = b.c - a.c;
			IEnumerable<Vector3> axes = a.axes.Concat(b.axes).Concat(a.axes.SelectMany(u => b.axes.Select(v => Vector3.Cross(u, v))));
			foreach (Vector3 l in axes)
				if (l.sqrMagnitude > 1e-8f && Math.Abs(Vector3.Dot(d, l)) > Reach(a.axes, a.half, l) + Reach(b.axes, b.half, l) + 1e-5f)
					return false;
			return true;
		}

		static float Reach(Vector3[] axes, float[] half, Vector3 l)
		{
			return half[0] * Math.Abs(Vector3.Dot(axes[0], l)) + half[1] * Math.Abs(Vector3.Dot(axes[1], l)) + half[2] * Math.Abs(Vector3.Dot(axes[2], l));
		}

		// The point of the collider nearest to p.
		internal Vector3 Nearest(Vector3 p)
		{
			Bounds box = LocalBox;
			Vector3 l = transform.InverseTransformPoint(p), lo = box.min, hi = box.max;
			l = new Vector3(Math.Clamp(l.x, lo.x, hi.x), Math.Clamp(l.y, lo.y, hi.y), Math.Clamp(l.z, lo.z, hi.z));
			return transform.TransformPoint(l);
		}

		// How far along the unit direction a sphere from origin first touches the box (grown by the radius), or -1.
		internal float Sweep(Vector3 origin, Vector3 direction, float radius, float maxDistance)
		{
			Bounds box = LocalBox;
			Vector3 scale = transform.lossyScale;
			box.extents += new Vector3(Grow(radius, scale.x), Grow(radius, scale.y), Grow(radius, scale.z));
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float lo = box.min[i], hi = box.max[i];
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo || o[i] > hi)
						return -1f;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return -1f;
			}
			return near;
		}

		static float Grow(float radius, float scale) { return Math.Abs(scale) > 1e-8f ? radius / Math.Abs(scale) : 0f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	// What one side of a collision is told of the other: its collider, its body (whose object it names, as in Unity) and one contact.
	public class Collision
	{
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		// The enabled colliders on active objects whose layer is in the mask.
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
				if (o is Collider c && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
					list.Add(c);
			return list;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if ((c.Nearest(position) - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			return found.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				float t = c.Sweep(origin, dir, radius, distance);
				if (t >= 0f)
					hits.Add(Hit(c, origin + dir * t, dir, t));
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 dir = direction.normalized;
			hitInfo = new RaycastHit();
			float best = -1f;
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.Nearest(origin) == origin)
					continue;	// a ray misses the collider it starts inside, as in Unity
				float t = c.Sweep(origin, dir, 0f, distance);
				if (t >= 0f && (best < 0f || t < best))
				{
					best = t;
					hitInfo = Hit(c, origin + dir * t, dir, t);
				}
			}
			return best >= 0f;
		}

		// The pairs that met at the last step, each with whether it is a trigger pair.
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

		// The fixed step (Host.Frame, after FixedUpdate): two enabled colliders on active objects that are not on one body
		// and whose boxes meet are a trigger pair when either is a trigger, else a collision pair when either body is not
		// kinematic (Unity's rules). Each side then gets Enter, Stay at each later step, Exit when they part; nothing when one
		// is disabled or destroyed, as in Unity 4.
		internal static void Step()
		{
			List<Collider> all = Colliders(AllLayers);
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			Bounds?[] boxes = new Bounds?[all.Count];
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < all.Count; i++)
				for (int j = 0; bodies[i] != null && j < all.Count; j++)
				{
					if (ReferenceEquals(bodies[i], bodies[j]) || (bodies[j] != null && j < i))
						continue;
					Collider a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && bodies[i].isKinematic && (bodies[j] == null || bodies[j].isKinematic))
						continue;
					if ((boxes[i] ??= a.bounds).Intersects(boxes[j] ??= b.bounds) && a.Meets(b))
						now[a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a)] = trigger;
				}
			Dictionary<(Collider, Collider), bool> before = touching;
			touching = now;
			foreach (var pair in now)
				Tell(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
			HashSet<Collider> live = new HashSet<Collider>(all);
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2))
					Tell(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
		}

		// A pair of which one collider was switched off, deactivated or destroyed by an earlier message of the step hears no more.
		static void Tell(Collider a, Collider b, bool trigger, string phase)
		{
			if (!Live(a) || !Live(b))
				return;
			TellOne(a, b, trigger, phase);
			TellOne(b, a, trigger, phase);
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		// Sends the message to the collider's object and to its body's object when that is another.
		static void TellOne(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = other;
			if (!trigger)
			{
				Vector3 point = (self.Nearest(other.Center) + other.Nearest(self.Center)) * 0.5f;
				ContactPoint contact = new ContactPoint { point = point, normal = (self.Center - other.Center).normalized, thisCollider = self, otherCollider = other };
				arg = new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { contact } };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Rigidbody body = self.attachedRigidbody;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static RaycastHit Hit(Collider c, Vector3 at, Vector3 dir, float t)
		{
			Vector3 point = c.Nearest(at);
			Vector3 normal = (at - point).normalized;
			if (normal == Vector3.zero)
				normal = -dir;
			return new RaycastHit { collider = c, point = point, normal = normal, distance = t };
		}
	}
}
