using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using RALNEZO;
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
		protected static Servers.WebServer web;
		protected readonly string dataFolder;
		// What the program printed since its start (StatesOpened reads it).
		static readonly List<string> logged = new List<string>();
		static bool logging;

		protected GameTest()
		{
			if (web == null)
			{
				web = new Servers.WebServer(Path.Combine(Root, "Build"), 0);
				web.Start();
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + web.Port) { BypassProxyOnLocal = true };
			}
			web.BuildRoot = Path.Combine(Root, "Build");
			dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Host.Reset(Path.Combine(Root, "src"), dataFolder);
			ResetGameStatics();
		}

		// The game's process-wide state that a new process would start with.
		protected static void ResetGameStatics()
		{
			typeof(Singleton<EventManager>).GetField("inst", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			BinaryProperty.isReady = false;
			BinaryProperty.debugVars.Clear();
			IFSM.current = null;
			// Every Singleton<T> subclass (TutorialProcess, ScenarioProcess...) and every static Inst (the account,
			// its bags, the scene singletons).
			foreach (Type t in typeof(Launcher).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters)
					continue;
				if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
					t.BaseType.GetField("inst", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
				FieldInfo inst = t.GetField("Inst", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (inst != null && !inst.IsInitOnly && !inst.FieldType.IsValueType)
					inst.SetValue(null, null);
			}
			// The request queues, the sign-in session, the reconnection count and the dismissed notices.
			ResponseQueue.Messages.Clear();
			LoginRequestQueue.Clear();
			ContentRequestQueue.Clear();
			WaitingQueue.Clear();
			WaitingQueue.waitingStarted = float.MaxValue;
			RALNEZO.FSM.UCB.GetUCBSession.ucbSession = string.Empty;
			RALNEZO.FSM.Disconnected.waitingUserChoice = false;
			RALNEZO.FSM.Disconnected.Connected();
			NoticeUIManager.isClosed = false;
			DCPanel.floatingLink.Clear();
			GameStartingInfo.registeredNickname = string.Empty;
			DeviceInfo.wasSentToServer = false;
			GameStartingInfo.quality = Define.Quality.High;
			NGUITools.soundVolume = 1f;
			// The engine's random sequence, as a new process starts it (the race's track, traffic and boxes draw on it).
			UnityEngine.Random.seed = 0;
			RandomBox.boxFly = null;
		}

		// Starts the program as stubs/Player does: the first scene, with this test's PlayerPrefs folder; what it
		// prints is kept.
		protected void StartProgram()
		{
			if (!logging)
			{
				Console.SetOut(new LogTee(Console.Out, logged));
				logging = true;
			}
			lock (logged)
				logged.Clear();
			Player.Program.Start(Root, dataFolder);
		}

		// What the program printed since its start.
		protected static string Logged()
		{
			lock (logged)
				return string.Join("\n", logged);
		}

		// The states the state machine opened since the start, in order (e.g. "UCB.WaitNickname", "IdleState").
		protected string[] StatesOpened()
		{
			lock (logged)
				return logged.Select(line => Regex.Match(line, @"FSM TEST : \[.*\(RALNEZO\.FSM\.([\w.]+)\)\] OPEN"))
					.Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray();
		}

		// Runs frames until the condition holds or the limit passes both in real time (downloads and the network run on
		// other threads in real time) and in the engine's game time (so a slower machine runs as many frames); a frame
		// every millisecond or so.
		protected static bool Until(Func<bool> condition, float seconds = 10f)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			float start = Time.unscaledTime;
			var waited = new System.Diagnostics.Stopwatch();
			float waitStart = 0f;
			while ((clock.Elapsed.TotalSeconds < seconds || Time.unscaledTime - start < seconds) && !Host.QuitRequested)
			{
				if (condition())
					return true;
				Host.Frame();
				// While the game waits on its server (the connect, a reply), its clock runs at most a second ahead of the
				// real one, as on a device: ConnectToServer gives up after ten seconds of frames' time.
				Zenbeto.Network.Manager net = Zenbeto.Network.Manager.INST;
				if (net == null || (!net.tryingConnect && net.isQueueEmpty))
					waited.Reset();
				else if (!waited.IsRunning)
				{
					waited.Start();
					waitStart = Time.unscaledTime;
				}
				System.Threading.Thread.Sleep(waited.IsRunning && Time.unscaledTime - waitStart - 1f > waited.Elapsed.TotalSeconds
					? (int)(Time.FrameStep * 1000) : 1);
			}
			return condition();
		}

		// Every request answered and no panel loading.
		protected static bool Settled()
		{
			return Zenbeto.Network.Manager.INST.isQueueEmpty && !LoadingCon.isBusy;
		}

		protected static void Click(GameObject button)
		{
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// A key pressed for a frame and let go, as a user's finger does (GetKeyDown, then GetKeyUp).
		protected static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			Host.Frame();
			Input.SetKey(key, false);
			Host.Frames(2);
		}

		// The message boxes on screen, oldest first.
		protected static MessageBox[] Boxes()
		{
			return UnityEngine.Object.FindObjectsOfType<MessageBox>().OrderBy(b => b.GetInstanceID()).ToArray();
		}

		// The game-server stand-in of a test that goes online (ReachNicknamePrompt), in-process on a free port.
		protected Servers.GameServer server;

		// Behind the licence check, as Launcher would go on: the bundles downloaded, sign-in, connect and the
		// login of a new account, up to the nickname prompt, where the data tables have loaded.
		protected void ReachNicknamePrompt()
		{
			server = new Servers.GameServer(0);
			server.Start();
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			BinaryProperty.gameServer = "http://127.0.0.1:" + server.Port;
			MoveOnAsLauncherWould();
			Assert.True(Until(() => IFSM.current == RALNEZO.FSM.UCB.WaitNickname.Inst
				&& LoadingCon.Inst.GetState(Loading.Cat.Table) == LoadingWorker.State.Finished, 20));
		}

		// The web stand-in serves this test's build configuration: the shipped BinaryProperty.txt as edit makes it.
		protected void ServeBuildConfiguration(Func<string, string> edit)
		{
			string build = Path.Combine(dataFolder, "Build");
			string shipped = Path.Combine(Root, "Build", "Binary", "1.0.0.100", "Android", "BinaryProperty.txt");
			string file = Path.Combine(build, "Binary", "1.0.0.100", "Android", "BinaryProperty.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, edit(File.ReadAllText(shipped)));
			web.BuildRoot = build;
		}

		// The start up to the licence refusal, whose box the player answers with Store (the store page opens; the
		// game goes on waiting for a licence).
		protected void StartUpToTheRefusal()
		{
			if (server == null)
			{
				server = new Servers.GameServer(0);
				server.Start();
			}
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 0));
			BinaryProperty.gameServer = "http://127.0.0.1:" + server.Port;
		}

		// Then on as Launcher would: the packet alarm if BinaryProperty named any, the bundles (the player taps
		// Download), StartNet and what follows.
		protected void MoveOnAsLauncherWould()
		{
			if (DevSetup.Inst.packetAlarms.Count > 0)
				new GameObject("PacketAlarm").AddComponent<PacketAlarm>();
			IFSM.ChangeTo(RALNEZO.FSM.LoadABScene.Inst);
			UIAssetBundleProgress screen = null;
			Assert.True(Until(() => (screen = (UIAssetBundleProgress)UnityEngine.Object.FindObjectsOfTypeAll(typeof(UIAssetBundleProgress)).FirstOrDefault()) != null
				&& screen.btnDownload.activeInHierarchy));
			Click(screen.btnDownload);
		}

		// An account that registered its nickname in an earlier run, which saved its userid: a character (a point of
		// experience short of level 4), a car, an item, a friend's gift in the message box, the tutorial done.
		protected Servers.Account Veteran()
		{
			Servers.Account a = server.State.Create();
			a.nickname = "Veteran";
			a.gold = 1234;
			a.diamond = 56;
			a.stamina = 4;
			a.characters.Add(new Servers.CharacterRec { id = "ch_miki", level = 3, exp = 599 });
			a.curcharacter = "ch_miki";
			a.cars.Add(new Servers.CarRec { gid = server.State.NewGid(), id = "car_hatch01", level = 2 });
			a.curcar = a.cars[0].gid;
			a.items.Add(new Servers.ItemRec { gid = server.State.NewGid(), id = "I_cs_turbo", stack = 3 });
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "Friend", itemparam = "{\"stamina\":1}" });
			a.data["TutorialID"] = "tut_029";
			PlayerPrefs.SetString("userid", a.userid);
			return a;
		}

		// Other players on the server (each with a character), whom the stage screen lists as strangers who may help.
		protected void OtherPlayers(params string[] nicknames)
		{
			foreach (string nickname in nicknames)
			{
				Servers.Account other = server.State.Create();
				other.nickname = nickname;
				other.characters.Add(new Servers.CharacterRec { id = "ch_miki", level = 5 });
				other.curcharacter = "ch_miki";
			}
		}

		// From the lobby (two other players on the server): the Stage button, Seoul, its first stage, Start; until the race waits at its start.
		protected Servers.Account StartTheRace()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			OtherPlayers("Helper", "Rival");
			MoveOnAsLauncherWould();
			EnterTheLobby();
			Click(OpenSeoulsFirstStage().startButton);
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.PrefabName != null, 20));
			return a;
		}

		// A new stage's story, which the race plays once it is ready (its engine started, the race paused under it): the
		// player taps through its steps until it closes, and the car drives.
		protected static void TapThroughTheStory()
		{
			Assert.True(Until(() => NPCDialog.Inst != null && NPCDialog.Inst.IsShow, 20));
			for (int steps = 0; NPCDialog.Inst.IsShow; steps++)
			{
				Assert.True(steps < 20);
				TapThrough(() => ScenarioProcess.Inst.ID);
			}
			Assert.False(Pause.Inst.IsPause);
			Assert.True(PlayerStock.Inst.drive);
		}

		// Taps the NPC dialog until its step (of the tutorial, or of the story) ends: what it said.
		protected static string TapThrough(Func<string> step = null)
		{
			step = step ?? (() => TutorialProcess.Inst.ID);
			string id = step(), said = NPCDialog.Inst.dialog.text;
			while (NPCDialog.Inst.IsShow && step() == id)
			{
				Click(NPCDialog.Inst.gameObject);
				// Until the step ends, or long enough for the next line to be typed out (30 characters a second).
				Host.RunUntil(() => !NPCDialog.Inst.IsShow || step() != id, 200);
				if (NPCDialog.Inst.IsShow && step() == id)
					said = NPCDialog.Inst.dialog.text;
			}
			return said;
		}

		// The tank, which with its refills would last some minutes more, set nearly dry (not run, to keep a test short) where
		// the car coasts to its stop (some 250 m) before the next checkpoint could refill it.
		protected static void NearlyEmptyTheTank()
		{
			PlayerStock car = PlayerStock.Inst;
			Assert.True(Until(() => car.IsFuelEmpty || car.nextCheckPontPos - car.TotalMoved > 400, 60));
			car.CurMainFuel = Mathf.Min(car.CurMainFuel, 1f);
		}

		// From the lobby: the Stage button, Seoul, its first stage; its equipment page.
		protected static RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment OpenSeoulsFirstStage()
		{
			Click(UnityEngine.Object.FindObjectOfType<StageButtonClick>().gameObject);
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty && UnityEngine.Object.FindObjectOfType<StageUIManager>() != null));
			Transform panel = UnityEngine.Object.FindObjectOfType<StageUIManager>().transform;
			Click(panel.Find("NormalWorld/seoul/Button").gameObject);
			Click(panel.Find("Nation/Grid").GetComponentsInChildren<RALNEZO.UI.Lobby.Stage.Nation.UINormalStageWidget>()[0].gameObject);
			return panel.GetComponentInChildren<RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment>();
		}

		// Until the lobby has loaded, the initial sync is done, the daily attendance book (it opens once the notices
		// are closed) has been closed by the player and every request has its reply.
		protected static void EnterTheLobby()
		{
			Assert.True(Until(() => IFSM.current == RALNEZO.FSM.IdleState.Inst && LobbyUIRoot.Inst != null
				&& LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && AttendUIManager.Inst != null && Settled(), 20));
			Click(AttendUIManager.Inst.yesButton);
			// The effects load behind the loading shield (one a frame) before the user can touch the lobby.
			Assert.True(Until(() => AttendUIManager.Inst == null && Zenbeto.Network.Manager.INST.isQueueEmpty
				&& LoadingCon.Inst.GetState(Loading.Cat.Common) != LoadingWorker.State.Busy && !LoadingCon.isBusy));
		}

		// The lobby button for an action (the main panel's Garage, Shop, Friend, Achieve, Rank, Chatting, Message), clicked.
		protected static void ClickLobbyButton(Define.LobbyAction action)
		{
			Click(UnityEngine.Object.FindObjectsOfType<LobbyButton>().Single(b => b.action == action).gameObject);
		}

		// The garage's button for an action (the car page's Equip and Sell, the Vehicle and Synthesis tabs), clicked.
		protected static void ClickGarageButton(Define.GarageAction action)
		{
			Click(UnityEngine.Object.FindObjectsOfType<GarageButton>().Single(b => b.action == action).gameObject);
		}

		// The pause menu, opened by the top panel's option button (a PauseButton).
		protected static void OpenThePauseMenu()
		{
			Click(UnityEngine.Object.FindObjectOfType<PauseButton>().gameObject);
			Assert.True(Pause.Inst.IsPause);
		}

		// A traffic car on the road (not crashed) on the player's cell, which it drives along: moved just ahead of the
		// player, as one drifting into the player's lane, it stays where it is put.
		protected static Traffic TrafficOnThePlayersCell()
		{
			return UnityEngine.Object.FindObjectsOfType<Traffic>().FirstOrDefault(t => t.transform.parent != TrafficManager.Inst.transform
				&& t.GetComponent<TrafficStock>() is TrafficStock stock && !stock.dead && stock.cell == PlayerStock.Inst.cell);
		}

		// A returning account (Veteran) from the start into the lobby, as NetworkTests' job 5 runs it.
		protected Servers.Account EnterTheLobbyAsVeteran()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();
			return veteran;
		}

		// A reply as the network manager hands it on: Proxy turns it into its packet class and notifies.
		protected static void Receive(string json)
		{
			Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(json);
			RecvPacketEvent evt = RecvPacketEvent.Instance();
			evt.type = (int)data["type"];
			evt.json = data;
			evt.Execute();
		}

		public virtual void Dispose()
		{
			server?.Stop();
			Host.Reset();
			try { Directory.Delete(dataFolder, true); } catch (IOException) { }
		}
	}

	// The console (where the engine's Debug prints, from any thread), kept line by line and still printed.
	sealed class LogTee : TextWriter
	{
		readonly TextWriter inner;
		readonly List<string> lines;

		public LogTee(TextWriter inner, List<string> lines)
		{
			this.inner = inner;
			this.lines = lines;
		}

		public override System.Text.Encoding Encoding { get { return inner.Encoding; } }
		public override void Write(char value) { inner.Write(value); }
		public override void WriteLine(string value)
		{
			lock (lines)
				lines.Add(value);
			inner.WriteLine(value);
		}
	}
}
