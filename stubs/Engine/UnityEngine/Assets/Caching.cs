// Stand-in for the Unity engine: UnityEngine.Caching (no cache: every bundle load is a first download).
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready { get { return true; } }

		public static bool IsVersionCached(string url, int version) { return false; }
	}
}
