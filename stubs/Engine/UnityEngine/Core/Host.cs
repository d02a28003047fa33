// Stand-in for the Unity engine: the player loop. The host program and the tests drive frames through it,
// register the root components of each scene, and load scenes (no scene files: see DESIGN.md, "The start").
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<(string name, bool additive, AsyncOperation op)> pendingLoads = new List<(string, bool, AsyncOperation)>();
		static readonly List<Component> pendingStart = new List<Component>();
		internal static bool deferMessages;

		// Every exception that a message or coroutine threw (Unity logs them and goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// Set when the game calls Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Clears every object, scene and setting: a fresh engine, for the host and for each test.
		public static void Reset(string dataPath = null, string persistentDataPath = null)
		{
			foreach (GameObject go in objects.ToArray())
				go.DestroyNow();
			objects.Clear();
			scenes.Clear();
			destroyQueue.Clear();
			pendingLoads.Clear();
			pendingStart.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.Reset(dataPath, persistentDataPath);
			FB.Reset();
		}

		// Registers the code that creates a scene's root objects; Application.LoadLevel runs it.
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		// Loads a scene at once (the first scene; Application.LoadLevel waits for the end of the frame).
		public static void LoadScene(string name, bool additive = false)
		{
			if (!additive)
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
						go.DestroyNow();
			Application.loadedLevelName = name;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			int first = objects.Count;
			deferMessages = true;
			try
			{
				build();
			}
			finally
			{
				deferMessages = false;
			}
			List<GameObject> created = objects.Skip(first).ToList();
			foreach (GameObject go in created)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.awoken)
							Wake(c);
		}

		public static void Frame()
		{
			Time.BeginFrame();
			RunStarts();
			// As in Unity, a time scale of 0 (a paused game) runs no fixed step.
			if (Time.timeScale > 0f)
			{
				foreach (MonoBehaviour mb in Running())
					Messages.Call(mb, "FixedUpdate");
				Physics.Step();
				StepCoroutines(Coroutine.Phase.Fixed);
			}
			RunStarts();
			foreach (MonoBehaviour mb in Running())
				if (mb.started)
					Messages.Call(mb, "Update");
			foreach (MonoBehaviour mb in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					mb.RunInvocations();
			StepCoroutines(Coroutine.Phase.Update);
			foreach (MonoBehaviour mb in Running())
				if (mb.started)
					Messages.Call(mb, "LateUpdate");
			StepCoroutines(Coroutine.Phase.EndOfFrame);
			foreach (var entry in destroyQueue.ToArray())
				if (entry.at <= Time.time)
				{
					destroyQueue.Remove(entry);
					Object.DestroyImmediate(entry.obj);
				}
			foreach (var load in pendingLoads.ToArray())
			{
				pendingLoads.Remove(load);
				LoadScene(load.name, load.additive);
				load.op.Finish();
			}
			Input.EndFrame();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				Frame();
		}

		// Runs frames until the condition holds; false when maxFrames ran out first.
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				if (QuitRequested)
					return false;
				Frame();
			}
			return condition();
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add((name, additive, op));
			return op;
		}

		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Unregister(GameObject go) { objects.Remove(go); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

		static MonoBehaviour[] Running()
		{
			return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.IsRunning && mb.awoken).ToArray();
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				Component[] batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (Component c in batch)
				{
					if (c.destroyed || c.started)
						continue;
					if (!c.IsRunning)
					{
						pendingStart.Add(c);
						continue;
					}
					c.started = true;
					Messages.Call(c, "Start");
				}
				if (pendingStart.All(c => !c.IsRunning))
					break;
			}
		}

		static void StepCoroutines(Coroutine.Phase phase)
		{
			foreach (MonoBehaviour mb in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (!mb.destroyed && mb.gameObject.activeInHierarchy && co.Ready(phase))
						co.Step();
		}

		// Awake, then OnEnable when enabled, for a component on an active object.
		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			Messages.Call(c, "Awake");
			if (!c.destroyed && c.IsRunning)
				Messages.Call(c, "OnEnable");
			if (!(c is Transform))
				pendingStart.Add(c);
		}

		internal static void Activate(GameObject go)
		{
			if (deferMessages)
				return;
			foreach (GameObject g in go.ActiveTree().ToArray())
				foreach (Component c in g.components.ToArray())
				{
					if (!c.awoken)
						Wake(c);
					else if (c is Behaviour b && b.enabledSelf)
						Messages.Call(c, "OnEnable");
				}
		}

		internal static void Deactivate(GameObject go)
		{
			if (deferMessages)
				return;
			foreach (GameObject g in go.ActiveTree().ToArray())
				foreach (Component c in g.components.ToArray())
				{
					if (c.awoken && c is Behaviour b && b.enabledSelf)
						Messages.Call(c, "OnDisable");
					if (c is MonoBehaviour mb)
						mb.StopAllCoroutines();
				}
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			IEnumerable<GameObject> live = Live().Where(g => includeInactive || g.activeInHierarchy);
			// Asking for Object returns only GameObjects here, while Unity would also return every
			// loaded component and asset.
			if (type == typeof(GameObject) || type == typeof(Object))
				return live;
			return live.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name);
				if (t != null)
					return t;
			}
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch { continue; }
				Type t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null)
					return t;
			}
			return null;
		}
	}
}
