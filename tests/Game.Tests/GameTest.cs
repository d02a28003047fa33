using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests: a fresh engine with this repository's folders and an empty PlayerPrefs folder;
	/// the web stand-in runs once for the whole run, and every http request goes to it as the proxy.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		public static readonly string Root = Player.Program.FindRoot();
		static Servers.WebServer web;
		protected readonly string dataFolder;

		protected GameTest()
		{
			if (web == null)
			{
				web = new Servers.WebServer(Path.Combine(Root, "Build"), 0);
				web.Start();
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port);
			}
			dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Host.Reset(Path.Combine(Root, "src"), dataFolder);
			UnityEngine.Resources.root = Path.Combine(Root, "Resources");
		}

		public virtual void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(dataFolder, true); } catch (IOException) { }
		}
	}
}
