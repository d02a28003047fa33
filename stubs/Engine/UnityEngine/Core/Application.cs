// Stand-in for the Unity engine: UnityEngine.Application (paths, platform, scene loading, quit).
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4,
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		static string data;
		static string persistent;

		// Unity's Assets folder: this project's src/ (so the default "../Build/AssetBundle/" reaches Build/).
		public static string dataPath
		{
			get { return data ?? (data = FindSrc()); }
		}

		public static string persistentDataPath
		{
			get
			{
				if (persistent == null)
				{
					persistent = Path.Combine(Path.GetTempPath(), "game-persistent-" + Environment.ProcessId);
					Directory.CreateDirectory(persistent);
				}
				return persistent;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		/// <summary>
		/// The platform is fixed at Android, with isEditor false and isMobilePlatform true, while
		/// Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// Reachability is fixed at the local area network here, unlike Unity, which reports the
		/// device's current connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static int streamedBytes { get { return 0; } }
		public static int levelCount { get { return 0; } }
		public static string loadedLevelName { get; internal set; } = "";

		public static bool HasProLicense() { return true; }

		public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.QueueLoad(name, true); }

		/// <summary>
		/// Unity closes the player here, but this stub only logs and sets a flag, and Host.Frames
		/// and Host.RunUntil stop at that flag.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		// Every url the game opened, in order (a device would hand it to the browser or the mail app).
		public static readonly List<string> OpenedURLs = new List<string>();

		/// <summary>
		/// The url is only recorded and logged here, whereas Unity hands it to the system's
		/// handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void Reset(string dataPathValue, string persistentPathValue)
		{
			OpenedURLs.Clear();
			if (dataPathValue != null)
				data = Path.GetFullPath(dataPathValue);
			if (persistentPathValue != null)
			{
				persistent = Path.GetFullPath(persistentPathValue);
				Directory.CreateDirectory(persistent);
			}
			loadedLevelName = "";
			logCallback = null;
		}

		// The nearest folder named src that holds Game.csproj, from the working folder or the program's folder up.
		static string FindSrc()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string src = Path.Combine(d.FullName, "src");
					if (File.Exists(Path.Combine(src, "Game.csproj")))
						return src;
				}
			return Directory.GetCurrentDirectory();
		}
	}
}
