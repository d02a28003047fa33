// Stand-in for the Unity engine: UnityEngine.Input and Touch. No device: the host or a test sets what the user holds
// (keys, mouse buttons, the mouse position, the fingers on the screen); GetKeyDown/GetKeyUp (and the mouse's) answer
// on the frame after the state changed, as Unity does for one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
		static Touch[] fingers = new Touch[0], lifted = new Touch[0];

		public static int touchCount { get { return fingers.Length + lifted.Length; } }
		public static Touch[] touches { get { return fingers.Concat(lifted).ToArray(); } }
		public static Vector3 mousePosition { get; set; }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount)
				throw new ArgumentOutOfRangeException("index", "Index out of bounds.");
			return index < fingers.Length ? fingers[index] : lifted[index - fingers.Length];
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && keysBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }

		// The user presses (true) or lets go of (false) a key, from the next frame on.
		public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }

		public static void SetMouseButton(int button, bool held) { if (held) buttons.Add(button); else buttons.Remove(button); }

		// The fingers on the screen from the next frame on (none: the screen is let go). A finger let go is there for
		// one more frame, in phase Ended, as Unity reports a lift.
		public static void SetTouches(params Touch[] now)
		{
			now = now ?? new Touch[0];
			lifted = fingers.Where(f => f.phase != TouchPhase.Ended && f.phase != TouchPhase.Canceled && !now.Any(n => n.fingerId == f.fingerId))
				.Select(f => new Touch { fingerId = f.fingerId, position = f.position, phase = TouchPhase.Ended }).ToArray();
			fingers = now;
		}

		// The end of a frame: what is held now is what the next frame compares with.
		internal static void EndFrame()
		{
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(buttons);
			lifted = new Touch[0];
		}

		internal static void Reset()
		{
			keys.Clear();
			buttons.Clear();
			EndFrame();
			fingers = lifted = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
