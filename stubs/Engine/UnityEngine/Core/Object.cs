// Stand-in for the Unity engine: UnityEngine.Object (identity, destroyed-equals-null, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		internal bool destroyed;
		string objName;

		public Object() { }

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aa = IsAlive(a), bb = IsAlive(b);
			if (!aa || !bb)
				return aa == bb;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Destroy happens at the end of the current frame, as in Unity.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj))
				return;
			if (obj is GameObject || obj is Component)
				Host.QueueDestroy(obj, t);
			else
				obj.destroyed = true;
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub, which destroys any object; Unity
		/// refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj))
				return;
			if (obj is GameObject go)
				go.DestroyNow();
			else if (obj is Component c)
				c.DestroyNow();
			else
				obj.destroyed = true;
		}

		/// <summary>
		/// A child object makes its whole hierarchy root survive loads in this stub, whereas Unity
		/// only warns that this works for root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		// The array's element type is the type asked for, as in Unity (callers cast it with `as T[]`).
		public static Object[] FindObjectsOfType(Type type) { return Typed(type, Host.FindObjects(type, false)); }

		static Object[] Typed(Type type, IEnumerable<Object> found)
		{
			Object[] list = found.ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, list.Length);
			Array.Copy(list, result, list.Length);
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.FindObjects(typeof(T), false).Cast<T>().ToArray();
		}

		public static Object FindObjectOfType(Type type) { return Host.FindObjects(type, false).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfTypeAll(Type type) { return Typed(type, Host.FindObjects(type, true)); }

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextId++;
			return copy;
		}
	}
}
