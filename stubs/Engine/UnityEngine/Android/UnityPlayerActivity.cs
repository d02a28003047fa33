// Stand-in for the Android side of the Unity engine: the game's Java activity (sign-in, licence check, log-out).
using System;

namespace UnityEngine
{
	// Answers as the Java side does, with UnitySendMessage(object name, method, string) to the AndroidManager
	// object, at once (the callers store their callback before the call).
	internal sealed class UnityPlayerActivity : AndroidJavaObject
	{
		internal static readonly UnityPlayerActivity Instance = new UnityPlayerActivity();

		const string Receiver = "AndroidManager";

		UnityPlayerActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

		public override void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
			case "CheckLicense":
				// A stand-in for a licence server always refuses.
				UnitySendMessage(Receiver, "OnGoogleLicenseResult", "NOT_LICENSED");
				break;
			case "StartUCB":
				UnitySendMessage(Receiver, "UCBSessionAquired", Guid.NewGuid().ToString("N"));
				break;
			case "LogOut":
				break;
			}
		}

		static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go != null)
				go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
