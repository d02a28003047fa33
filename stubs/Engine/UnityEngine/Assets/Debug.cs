// Stand-in for the Unity engine: UnityEngine.Debug (the log goes to standard output, one line per call).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		// Prints the line and hands it to the callback that Application.RegisterLogCallback set.
		static void Write(string prefix, object message, LogType type)
		{
			string text = (message ?? "Null").ToString();
			Console.WriteLine(prefix + text);
			Application.LogCallback callback = Application.logCallback;
			if (callback != null)
				callback(text, "", type);
		}

		public static void Log(object message) { Write("", message, LogType.Log); }
		public static void Log(object message, Object context) { Write("", message, LogType.Log); }
		public static void LogWarning(object message) { Write("[Warning] ", message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write("[Warning] ", message, LogType.Warning); }
		public static void LogError(object message) { Write("[Error] ", message, LogType.Error); }
		public static void LogError(object message, Object context) { Write("[Error] ", message, LogType.Error); }
		public static void LogException(Exception exception) { Write("[Exception] ", exception, LogType.Exception); }
		public static void LogException(Exception exception, Object context) { Write("[Exception] ", exception, LogType.Exception); }

		// No editor to pause, no console to clear, nothing drawn.
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
	}
}
