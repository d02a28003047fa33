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

		// The repository root: the folder that holds src/Game.csproj, from the working folder or the program's up.
		public static string FindRoot()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
						return d.FullName;
			throw new DirectoryNotFoundException("src/Game.csproj not found above " + Directory.GetCurrentDirectory());
		}
	}
}
