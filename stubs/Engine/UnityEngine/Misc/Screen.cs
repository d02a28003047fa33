// Stand-in for the Unity engine: UnityEngine.Screen (a fixed 1280x720 landscape screen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 96f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		// Seconds before the screen dims; -1 is never, -2 the system setting (Unity's SleepTimeout values).
		public static int sleepTimeout { get; set; } = -2;
	}
}
