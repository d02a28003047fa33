// Stand-in for the Unity player (the host): sets the engine's folders, registers the scenes' root components,
// loads the first scene and runs frames, paced at the frame rate, until the game quits or a frame limit.
// Usage: Player [--frames N] [--data DIR]
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 0;
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DriftGame");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
			}
			Start(FindRoot(), data);
			Stopwatch clock = Stopwatch.StartNew();
			for (int frame = 1; !Host.QuitRequested && (frames == 0 || frame <= frames); frame++)
			{
				Host.Frame();
				int wait = (int)(frame * Time.FrameStep * 1000 - clock.ElapsedMilliseconds);
				if (wait > 0)
					Thread.Sleep(wait);
			}
			return 0;
		}

		// A fresh engine with this repository's folders, every scene registered and the first scene loaded.
		public static void Start(string root, string persistentData)
		{
			Host.Reset(Path.Combine(root, "src"), persistentData);
			Resources.root = Path.Combine(root, "Resources");
			Scenes.Register();
			Host.LoadScene(Scenes.First);
		}

		// The repository root: the folder that holds src/Game.csproj, which is the engine's dataPath.
		public static string FindRoot()
		{
			string src = Application.dataPath;
			if (!File.Exists(Path.Combine(src, "Game.csproj")))
				throw new DirectoryNotFoundException("src/Game.csproj not found above " + Directory.GetCurrentDirectory());
			return Path.GetDirectoryName(src);
		}
	}
}
