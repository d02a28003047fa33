// Stand-in for the Unity engine: UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, GUIElement, GUIText, Event and EventType (immediate-mode GUI with nothing drawn or clicked).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; }
	}

	public class GUIStyle
	{
		public FontStyle fontStyle { get; set; }
		public int fontSize { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle toggle { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		// Nothing is shown, so nothing is ever clicked.
		public static bool Button(Rect position, string text) { return false; }

		public static void Label(Rect position, string text)
		{
		}
	}

	public enum EventType
	{
		Repaint = 7,
	}

	// The event that OnGUI is handling; the host calls no OnGUI, so none is set.
	public class Event
	{
		public static Event current { get; set; }
		public EventType type { get; set; }
	}

	public static class GUILayout
	{
		public static void Label(string text)
		{
		}
	}
}
