// Stand-in for the Unity engine: UnityEngine.Handheld (the activity indicator: a desktop shows none, so the calls do nothing).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}
}
