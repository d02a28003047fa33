// Stand-in for the Unity engine: prefabs, read from view files (<path>.prefab.json) into GameObject templates.
//
// A view file holds one object, in JSON:
//   {"name": "01Main_Loading", "active": true, "layer": 5, "tag": "Untagged",
//    "components": [{"type": "RALNEZO.LoadingCon", "fields": {
//        "speed": 1.5, "mode": "Fast", "offset": [0, 1, 0], "tint": [1, 0.5, 0, 1], "names": ["a", "b"],
//        "label": {"ref": "Panel/Label", "component": "UILabel"},
//        "icon": {"asset": "UI/Icons/x"},
//        "onClick": [{"target": {"ref": ""}, "methodName": "OnClick"}]}}],
//    "children": [{"name": "Panel", "children": [{"name": "Label", "components": [{"type": "UILabel"}]}]}]}
// Only "name" is required. Components are named by full type name (or a simple name); "fields" sets fields
// (public or not, of the class or a base class) or else settable properties, each value converted to its type:
// numbers, strings, bools, enums by name, Vector2/3/4, Quaternion, Color and Color32 as arrays of numbers,
// arrays and lists of those, and plain classes or structs as objects of their fields. {"ref": path} points at the
// object at that path below the view's root ("" is the root), or at its component of the field's type (or of the
// type "component" names). {"asset": path} loads another asset: from the same bundle for bundle views, else from
// Resources. A Transform entry sets the object's own Transform. "active": false makes the object inactive.
// As in Unity, Instantiate copies only serialized fields (public or [SerializeField]): set no others here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class ViewLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class Build
		{
			internal string file;
			internal AssetFolder folder;
			internal readonly Dictionary<string, GameObject> paths = new Dictionary<string, GameObject>();
			internal readonly List<KeyValuePair<Component, JObject>> fields = new List<KeyValuePair<Component, JObject>>();
			internal readonly List<KeyValuePair<GameObject, bool>> active = new List<KeyValuePair<GameObject, bool>>();
		}

		internal static GameObject Load(string file, string name, AssetFolder folder)
		{
			Build b = new Build { file = file, folder = folder };
			JObject json;
			try
			{
				json = PlayerPrefs.ReadJson(file);
			}
			catch (Exception e)
			{
				Debug.LogError("View " + file + ": " + e.Message);
				return null;
			}
			GameObject root = Make(json, null, "", b, name);
			foreach (var pair in b.fields)
				foreach (JProperty p in pair.Value.Properties())
					SetMember(pair.Key, p.Name, p.Value, b);
			for (int i = b.active.Count - 1; i >= 0; i--)
				if (!b.active[i].Value)
					b.active[i].Key.SetActive(false);
			return root;
		}

		static GameObject Make(JObject j, GameObject parent, string path, Build b, string fallbackName)
		{
			GameObject go = GameObject.CreateTemplate((string)j["name"] ?? fallbackName);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			if (!b.paths.ContainsKey(path))
				b.paths[path] = go;
			if (j["layer"] != null)
				go.layer = (int)j["layer"];
			if (j["tag"] != null)
				go.tag = (string)j["tag"];
			b.active.Add(new KeyValuePair<GameObject, bool>(go, (bool?)j["active"] ?? true));
			foreach (JObject c in (j["components"] as JArray ?? new JArray()).OfType<JObject>())
			{
				string typeName = (string)c["type"];
				Type t = typeName == null ? null : Host.FindType(typeName);
				if (t == null || !typeof(Component).IsAssignableFrom(t))
				{
					Debug.LogError("View " + b.file + ": unknown component type " + typeName);
					continue;
				}
				Component comp = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
				if (c["fields"] is JObject f)
					b.fields.Add(new KeyValuePair<Component, JObject>(comp, f));
			}
			foreach (JObject child in (j["children"] as JArray ?? new JArray()).OfType<JObject>())
			{
				string childName = (string)child["name"] ?? "";
				Make(child, go, path.Length == 0 ? childName : path + "/" + childName, b, childName);
			}
			return go;
		}

		static void SetMember(object target, string name, JToken value, Build b)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, b));
					return;
				}
				PropertyInfo p = t.GetProperty(name, Members);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					p.SetValue(target, Convert(value, p.PropertyType, b));
					return;
				}
			}
			Debug.LogError("View " + b.file + ": " + target.GetType().FullName + " has no field " + name);
		}

		static object Convert(JToken v, Type type, Build b)
		{
			if (v == null || v.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			try
			{
				if (v is JObject o && o["ref"] != null)
					return Ref((string)o["ref"], (string)o["component"], type, b);
				if (v is JObject a && a["asset"] != null)
				{
					Type asked = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
					string path = (string)a["asset"];
					Object asset = b.folder.Load(path, asked) ?? Resources.Load(path, asked);
					if (asset == null)
						Debug.LogError("View " + b.file + ": no asset " + path);
					return asset;
				}
				if (type.IsEnum)
					return v.Type == JTokenType.String ? Enum.Parse(type, (string)v, true) : Enum.ToObject(type, (long)v);
				if (v is JArray arr)
				{
					if (type.IsArray)
					{
						Array result = Array.CreateInstance(type.GetElementType(), arr.Count);
						for (int i = 0; i < arr.Count; i++)
							result.SetValue(Convert(arr[i], type.GetElementType(), b), i);
						return result;
					}
					if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
					{
						IList list = (IList)Activator.CreateInstance(type);
						foreach (JToken item in arr)
							list.Add(Convert(item, type.GetGenericArguments()[0], b));
						return list;
					}
					// Vector2/3/4, Quaternion, Color, Color32...: the constructor taking that many numbers.
					ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == arr.Count
						&& c.GetParameters().All(p => p.ParameterType.IsPrimitive));
					if (ctor == null)
						throw new FormatException("no constructor of " + arr.Count + " numbers");
					return ctor.Invoke(ctor.GetParameters().Select((p, i) => arr[i].ToObject(p.ParameterType)).ToArray());
				}
				if (v is JObject obj && !typeof(Object).IsAssignableFrom(type))
				{
					object result = type.GetConstructor(Type.EmptyTypes) != null || type.IsValueType
						? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
					foreach (JProperty p in obj.Properties())
						SetMember(result, p.Name, p.Value, b);
					return result;
				}
				return v.ToObject(type);
			}
			catch (Exception e)
			{
				Debug.LogError("View " + b.file + ": cannot read " + v.ToString(Newtonsoft.Json.Formatting.None) + " as " + type.Name + ": " + e.Message);
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
		}

		static object Ref(string path, string component, Type type, Build b)
		{
			GameObject go;
			if (!b.paths.TryGetValue((path ?? "").Trim('/'), out go))
			{
				Debug.LogError("View " + b.file + ": no object at " + path);
				return null;
			}
			Type want = component != null ? Host.FindType(component) : type;
			if (want == null || typeof(GameObject) == want || !typeof(Component).IsAssignableFrom(want))
				return type.IsInstanceOfType(go) ? go : null;
			Component c = go.GetComponent(want);
			if (c == null)
				Debug.LogError("View " + b.file + ": no " + want.Name + " at " + path);
			return c;
		}
	}
}
