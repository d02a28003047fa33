// Stand-in for NGUI: EventDelegate, UIEventListener and UICamera (clicks arrive as the "OnClick"/"OnPress"/"OnDrag" messages sent to an object; no input polling).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// A callback kept in NGUI's event lists. A method of a MonoBehaviour is kept as its target and name (as NGUI
// serializes it), so Instantiate copies it onto the copy's target; other callbacks are kept as they are.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null && call.Target is MonoBehaviour mb)
		{
			mTarget = mb;
			mMethodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the callback; false when there is none, or its target was destroyed.
	public bool Execute()
	{
		if (!ReferenceEquals(mTarget, null))
		{
			if (mTarget == null)
				return false;
			if (mCachedCallback == null || !ReferenceEquals(mCachedCallback.Target, mTarget))
				mCachedCallback = Find(mTarget, mMethodName);
		}
		if (mCachedCallback == null)
			return false;
		mCachedCallback();
		return true;
	}

	static Callback Find(MonoBehaviour target, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null && !string.IsNullOrEmpty(name); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (m != null && m.ReturnType == typeof(void))
				return (Callback)Delegate.CreateDelegate(typeof(Callback), target, m);
		}
		return null;
	}

	bool Is(Callback call)
	{
		if (call == null)
			return false;
		if (call.Target is MonoBehaviour mb)
			return ReferenceEquals(mb, mTarget) && call.Method.Name == mMethodName;
		return call.Equals(mCachedCallback);
	}

	// Runs every delegate of the list (a copy: callbacks may change the list).
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null)
				del.Execute();
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Is(callback))
				return del;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}
}

// Forwards the messages that NGUI sends to an object to the delegates set on it.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
			listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// The interface camera. Touches are not polled: whoever delivers a press or drag sets currentTouch and sends the message.
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	static readonly List<UICamera> list = new List<UICamera>();

	public static MouseOrTouch currentTouch;

	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// The camera of the first active interface camera.
	public static Camera mainCamera
	{
		get
		{
			list.RemoveAll(c => c == null);
			return list.Count > 0 ? list[0].cachedCamera : null;
		}
	}

	// Casts from a screen point through each interface camera's view (the deepest camera first) into the colliders of
	// the layers it sees, as far as its far plane.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera uc in list.Where(c => c && c.cachedCamera != null).OrderByDescending(c => c.cachedCamera.depth).ToArray())
		{
			Camera cam = uc.cachedCamera;
			if (!uc.enabled || !uc.gameObject.activeInHierarchy)
				continue;
			Vector3 vp = new Vector3(inPos.x / Screen.width, inPos.y / Screen.height, cam.nearClipPlane);
			if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f)
				continue;
			Vector3 origin = cam.ViewportToWorldPoint(vp);
			vp.z = cam.farClipPlane;
			Vector3 ray = cam.ViewportToWorldPoint(vp) - origin;
			if (Physics.Raycast(origin, ray, out hit, ray.magnitude, cam.cullingMask))
				return true;
		}
		hit = new RaycastHit();
		return false;
	}
}
