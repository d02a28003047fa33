// Stand-in for the Android side of the Unity engine: UnityEngine.AndroidJavaClass (a Java class's static members).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		// UnityPlayer.currentActivity is the stand-in activity; other static fields read as their default.
		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && UnityPlayerActivity.Instance is T activity)
				return activity;
			return default(T);
		}
	}
}
