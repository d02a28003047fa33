// Stand-in for the game's servers: one program on 127.0.0.1. Usage: Servers [--web PORT] [--game PORT] [--build DIR]
using System;
using System.IO;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int web = 8080, game = 8002;
			string build = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--web") web = int.Parse(args[i + 1]);
				else if (args[i] == "--game") game = int.Parse(args[i + 1]);
				else if (args[i] == "--build") build = args[i + 1];
			}
			build = build ?? FindBuild();
			WebServer server = new WebServer(build, web);
			server.Start();
			Console.WriteLine("[web] listening on 127.0.0.1:" + server.Port);
			GameServer gameServer = new GameServer(game);
			// The catalog (car and mission ids) from the data tables in Build/ and Resources/ beside it.
			gameServer.State.LoadCatalog(build, Path.Combine(Path.GetDirectoryName(Path.GetFullPath(build)), "Resources"));
			gameServer.Start();
			Console.WriteLine("[game] listening on 127.0.0.1:" + gameServer.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		// The repository's Build folder, from the working folder or the program's folder up.
		public static string FindBuild()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Build")))
						return Path.Combine(d.FullName, "Build");
			return "Build";
		}
	}
}
