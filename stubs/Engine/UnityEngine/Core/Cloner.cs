// Stand-in for the Unity engine: Object.Instantiate. Copies a GameObject tree and the fields that Unity serializes
// (public or [SerializeField] in game code; every field of the stand-in libraries' components), with references into
// the copied tree pointing into the copy; then runs Awake/OnEnable on the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool deferred = Host.deferMessages;
			Host.deferMessages = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform))
						CopyFields(c, (Component)pair.Value, map);
			}
			finally
			{
				Host.deferMessages = deferred;
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			// When this runs while messages are deferred, for example inside a scene build, no
			// Awake or OnEnable runs here, and the copy waits to be woken by the loader, unlike
			// Unity, which runs Awake inside Instantiate.
			if (!deferred && copy.activeInHierarchy)
				foreach (GameObject go in copy.ActiveTree().ToArray())
					foreach (Component c in go.components.ToArray())
						Host.Wake(c);
			return original is Component ? map[original] : copy;
		}

		// A field of game code that Unity serializes: public or [SerializeField], and not readonly.
		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && (f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name.StartsWith("SerializeField")));
		}

		// What Unity's serializer gives a new component: a new instance in each serialized field of a
		// [Serializable] class type, and an empty array or list in each serialized array or list field.
		internal static void FillDefaults(object target, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly)
					continue;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					Type ft = f.FieldType;
					if (f.IsLiteral || f.IsNotSerialized || !Serialized(f) || f.GetValue(target) != null)
						continue;
					if (ft.IsArray && ft.GetArrayRank() == 1)
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (depth < 7 && ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft)
						&& !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						FillDefaults(value, depth + 1);
						f.SetValue(target, value);
					}
				}
			}
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfRaw = source.activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.isStatic = source.isStatic;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component d = copy.AddComponent(c.GetType());
				if (c is Behaviour b)
					((Behaviour)d).enabledSelf = b.enabledSelf;
				map[c] = d;
			}
			foreach (Transform child in source.transform.Children.ToArray())
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsNotSerialized || (!engineType && !Serialized(f)))
						continue;
					if (TryCopy(f.GetValue(source), f.FieldType, map, 0, out object value))
						f.SetValue(target, value);
				}
			}
		}

		// A copy of a serialized value; false for what Unity does not serialize (delegates, dictionaries, ...).
		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (value == null)
				return !typeof(Delegate).IsAssignableFrom(type);
			if (value is Object o)
			{
				if (map.TryGetValue(o, out Object mapped))
					copy = mapped;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsValueType || value is string)
				return true;
			if (depth > 7)
				return false;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(vt.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					if (TryCopy(array.GetValue(i), vt.GetElementType(), map, depth + 1, out object item))
						result.SetValue(item, i);
				copy = result;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(vt);
				foreach (object element in (IList)value)
					if (TryCopy(element, vt.GetGenericArguments()[0], map, depth + 1, out object item))
						result.Add(item);
				copy = result;
				return true;
			}
			if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !(value is IDictionary))
			{
				// Unity's serializer builds the copy with the class's constructor (its field initializers run).
				object result = vt.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(vt) : RuntimeHelpers.GetUninitializedObject(vt);
				// Every instance field of a nested serializable value is copied here, private and
				// readonly ones included, unlike Unity, which applies the same public or
				// [SerializeField] rule inside such classes as on the component itself.
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsLiteral && !f.IsNotSerialized && TryCopy(f.GetValue(value), f.FieldType, map, depth + 1, out object item))
							f.SetValue(result, item);
				copy = result;
				return true;
			}
			return false;
		}
	}
}
