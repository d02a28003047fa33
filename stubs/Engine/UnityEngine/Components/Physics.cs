// Stand-in for the Unity engine: UnityEngine.Rigidbody, Collider, BoxCollider, Joint, SpringJoint, Collision, ContactPoint, RaycastHit and Physics (no simulation; queries test the enabled colliders with box math).
using System;
using System.Collections.Generic;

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
	}

	// Made by whoever reports a collision (there is no simulation to make one).
	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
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
