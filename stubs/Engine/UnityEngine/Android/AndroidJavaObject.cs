// Stand-in for the Android side of the Unity engine: UnityEngine.AndroidJavaObject (a Java object reached through JNI).
namespace UnityEngine
{
	// There is no Java here: a plain object ignores every call; the stand-in activity (UnityPlayerActivity) answers.
	public class AndroidJavaObject
	{
		internal readonly string className;

		internal AndroidJavaObject(string className) { this.className = className; }

		public virtual void Call(string methodName, params object[] args) { }

		public override string ToString() { return className; }
	}
}
