// Stand-in for the Unity engine: UnityEngine.GameObject (components, activation, messages, find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isTemplate;
		internal bool keepOnLoad;
		bool activeSelfValue = true;
		Transform trans;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		GameObject(string name, bool template)
		{
			this.name = name;
			isTemplate = template;
			trans = new Transform();
			trans.owner = this;
			trans.awoken = true;
			components.Add(trans);
			if (!template)
				Host.Register(this);
		}

		// An object outside the scene whose components run no messages: the view loader builds prefabs with it.
		internal static GameObject CreateTemplate(string name) { return new GameObject(name, true); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return trans; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
		/// in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf { get { return activeSelfValue; } }
		internal bool activeSelfRaw { set { activeSelfValue = value; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue)
					return false;
				Transform p = trans.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// A tag that is not defined simply compares false in this stub, unlike Unity, which logs
		/// an error for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		// The legacy shortcut properties of Unity 4.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (isTemplate)
				return;
			bool now = activeInHierarchy;
			if (!was && now)
				Host.Activate(this);
			else if (was && !now)
				Host.Deactivate(this);
		}

		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform child in trans.Children.ToArray())
				child.gameObject.SetActiveRecursively(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return trans;
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.FillDefaults(c);
			c.owner = this;
			components.Add(c);
			if (!isTemplate && !Host.deferMessages && activeInHierarchy)
				Host.Wake(c);
			return c;
		}

		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeSelfValue)
				yield break;
			yield return this;
			foreach (Transform child in trans.Children.ToArray())
				foreach (GameObject go in child.gameObject.Tree(includeInactive))
					yield return go;
		}

		// This object and the descendants that are active themselves (whatever this object's own state).
		internal IEnumerable<GameObject> ActiveTree()
		{
			yield return this;
			foreach (Transform child in trans.Children.ToArray())
				if (child.gameObject.activeSelfValue)
					foreach (GameObject go in child.gameObject.ActiveTree())
						yield return go;
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in Tree(false))
			{
				T t = go.GetComponent<T>();
				if (t != null)
					return t;
			}
			return default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			return Tree(false).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Tree(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Tree(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Every parent is searched whatever its active state, while Unity's
			// GetComponentInParent returns components only on active GameObjects.
			for (Transform t = trans; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour)
					received |= Messages.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = trans; t != null; t = t.parent)
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options argument is likewise ignored here, so RequireReceiver never logs a
			// missing receiver as Unity would.
			foreach (GameObject go in Tree(false).ToArray())
				go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Host.Live().Where(g => g.trans.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.trans.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			return Host.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// Every primitive gets an empty Mesh and a BoxCollider here, unlike Unity, which gives
			// each shape its built-in mesh and a matching collider, such as a SphereCollider for a
			// sphere or a MeshCollider for a plane.
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		internal void DestroyNow()
		{
			if (destroyed)
				return;
			foreach (Transform child in trans.Children.ToArray())
				child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (c is Transform)
					continue;
				if (c.awoken && wasActive && !isTemplate)
				{
					if (!(c is Behaviour b) || b.enabledSelf)
						Messages.Call(c, "OnDisable");
				}
			}
			foreach (Component c in components.ToArray())
			{
				if (c is Transform)
					continue;
				if (c.awoken && !isTemplate)
					Messages.Call(c, "OnDestroy");
				if (c is MonoBehaviour mb)
					mb.StopAll();
				c.destroyed = true;
			}
			trans.destroyed = true;
			trans.DetachFromParent();
			destroyed = true;
			Host.Unregister(this);
		}
	}
}
