using System.IO;
using System.Linq;
using com.unalis.gameportal.unitysdk;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Quality, sound, support links, debug flags, developer tools, analytics and the device report (jobs 69-71, 74-77).
	public class SettingsTests : GameTest
	{
		// Job 69: in the pause menu, Low is kept for the next launch; the quality panel shows the level, up and down
		// change it, and the glow choice switches the main camera's glow.
		[Fact]
		public void GraphicsQualityInThePauseMenu()
		{
			EnterTheLobbyAsVeteran();
			OpenThePauseMenu();

			GameQuality quality = Object.FindObjectOfType<GameQuality>();
			Click(quality.lowBtn);
			Assert.Equal("LOW", PlayerPrefs.GetString("GameQuality"));
			Assert.True(quality.lowMark.activeSelf);
			Assert.False(quality.highMark.activeSelf);

			// The race's main camera carries the glow (the panel shows it as it opens); the player picks No, then Yes.
			GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(Glow11.Glow11));
			camera.tag = "MainCamera";
			QualitySetting panel = (QualitySetting)Object.FindObjectsOfTypeAll(typeof(QualitySetting)).Single();
			QualityButton[] buttons = Object.FindObjectsOfType<QualityButton>();
			int level = QualitySettings.GetQualityLevel();
			Assert.False(panel.gameObject.activeSelf);
			Click(buttons.Single(b => b.toggleBtn).gameObject);
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(level + " - " + QualitySettings.names[level], panel.title.text);
			Assert.Equal("Yes", panel.rendering.glow.value);
			Click(buttons.Single(b => b.decBtn).gameObject);
			Assert.Equal(level - 1, QualitySettings.GetQualityLevel());
			Assert.Equal((level - 1) + " - " + QualitySettings.names[level - 1], panel.title.text);
			Click(buttons.Single(b => b.incBtn).gameObject);
			Assert.Equal(level, QualitySettings.GetQualityLevel());

			panel.rendering.glow.value = "No";
			Assert.False(camera.GetComponent<Glow11.Glow11>().enabled);
			panel.rendering.glow.value = "Yes";
			Assert.True(camera.GetComponent<Glow11.Glow11>().enabled);
			Assert.Empty(Host.Exceptions);

			// The next launch starts at Low.
			Host.Reset(Path.Combine(Root, "src"), dataFolder);
			ResetGameStatics();
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			Assert.Equal(Define.Quality.Low, GameStartingInfo.quality);
		}

		// Job 70: a button's click sound follows the effects volume and the music the music volume; the option panel
		// that raises OptionButtonEvent is not in the tree, so the event is raised as it would.
		[Fact]
		public void SoundVolumes()
		{
			EnterTheLobbyAsVeteran();
			// The lobby's music (the BGM view: an audio source that BGMTest plays as music).
			AudioSource music = BGMTest.Inst.GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			OpenThePauseMenu();

			GameObject button = Object.FindObjectsOfType<QualityButton>().Single(b => b.toggleBtn).gameObject;
			Click(button);
			AudioSource ui = Object.FindObjectOfType<AudioListener>().GetComponent<AudioSource>();
			Assert.Same(button.GetComponent<UIPlaySound>().audioClip, ui.lastOneShot);
			Assert.Equal(1f, ui.lastOneShotVolume);

			Option(Define.OptionAction.SFXVolume, 0.5f);
			Option(Define.OptionAction.BGMVolume, 0.25f);
			Click(button);
			Assert.Equal(0.5f, ui.lastOneShotVolume);
			Assert.Equal(0.25f, music.volume, 3);

			// Effects off: the click plays nothing.
			Option(Define.OptionAction.SFXVolume, 0f);
			Click(button);
			Assert.Equal(0.5f, ui.lastOneShotVolume);
			Assert.Empty(Host.Exceptions);
		}

		// Job 71: the pause menu's mail and homepage buttons open their addresses (after the store page of the licence
		// refusal).
		[Fact]
		public void SupportLinks()
		{
			EnterTheLobbyAsVeteran();
			OpenThePauseMenu();
			Click(Object.FindObjectOfType<SendEmailButton>().gameObject);
			Click(Object.FindObjectOfType<OpenURLButton>().gameObject);
			Assert.Equal(new[] { "mailto:support@example.com", "http://www.example.com/" }, Application.OpenedURLs.Skip(1));
			Assert.Empty(Host.Exceptions);
		}

		static void Option(Define.OptionAction action, float value)
		{
			OptionButtonEvent evt = Singleton<SimplePool<OptionButtonEvent>>.Inst.Create();
			evt.Init();
			evt.action = action;
			evt.value = value;
			evt.Execute();
		}

		// Job 75: the build version label, placed as a screen holds it: build version, version code, asset bundle version.
		[Fact]
		public void TheBuildVersionLabel()
		{
			StartUpToTheRefusal();
			GameObject version = new GameObject("BuildVersion", typeof(ShowBuildVersion));
			UILabel label = version.GetComponent<ShowBuildVersion>().label = new GameObject("Label", typeof(UILabel)).GetComponent<UILabel>();
			Host.Frame();
			Assert.Equal("1.0.0.100.1.1", label.text);
			Assert.Empty(Host.Exceptions);
		}

		// Job 75: the result panel's preview (DevPreview, the developer's inspector button) on the race's result view:
		// the game paused, the mission board succeeded and the score board counting up to the preview's values; nothing
		// sent.
		[Fact]
		public void TheResultPanelsDevPreview()
		{
			Servers.Account a = StartTheRace();
			GameResultPanel result = GameResultPanel.Inst;
			result.DevPreview();
			Assert.True(result.gameObject.activeSelf && Pause.Inst.IsPause);
			Assert.True(result.mission.GetComponent<MissionBoard>().succeed.activeSelf);
			ScoreElement[] scores = result.score.GetComponent<ScoreBoard>().elements;
			Assert.True(Until(() => scores[4].transform.Find("Value").GetComponent<UILabel>().text == "1,234", 20));
			Assert.Equal(new[] { "99,999,999", "99,999,999m", "50", "12,345", "1,234" },
				scores.Take(5).Select(e => e.transform.Find("Value").GetComponent<UILabel>().text));
			Assert.Empty(a.stages);
			Assert.Empty(Host.Exceptions);
		}

		// Job 76: GamePortal launched once BinaryProperty is ready; the register and sign-in replies tracked with the account.
		[Fact]
		public void AnalyticsLaunchesOnceAndTracksRegisterAndSignIn()
		{
			int before = GPAndroid.Calls.Count;
			EnterTheLobbyAsVeteran();
			Assert.Equal(new[] { "launchApp CRIEN production message" }, GPAndroid.Calls.Skip(before).Where(c => c.StartsWith("launchApp")));

			// The legacy register and login replies (nothing on the UCB path sends their requests), through Proxy.
			before = GPAndroid.Calls.Count;
			Receive(@"{""type"":102,""errorcode"":0,""context"":-1,""userid"":""u-77""}");
			Receive(@"{""type"":112,""errorcode"":0,""context"":-1,""nickname"":""Veteran""}");
			Assert.Equal(new[] { "trackEvent registration user_channel=googleplay user_uuid=u-77", "trackEvent signin user_channel=googleplay user_uuid=u-77" },
				GPAndroid.Calls.Skip(before));
			Assert.Empty(Host.Exceptions);
		}

		// Job 77: the start-up summary in the account's data; the seven sections sent once.
		[Fact]
		public void TheDeviceReportReachesTheAccountsDataAndTheSectionsGoOnce()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			Assert.Equal("Device:Desktop Stand-in, OS: " + SystemInfo.operatingSystem + ", CPU:" + SystemInfo.processorType + " Core:" + SystemInfo.processorCount
				+ ", RAM: 8192, GPU: Null Device, Ver: " + SystemInfo.graphicsDeviceVersion + ", VRAM: 512, Screen: " + Screen.width + "x" + Screen.height
				+ ", Lang: " + Application.systemLanguage, a.data["DeviceInfo.Simple"]);

			// DeviceInfo.Send has no caller in the tree: run from its own entry, twice.
			DeviceInfo.Send();
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty && a.data.Count(d => d.Key.StartsWith("DeviceInfo.")) == 8));
			Assert.Equal(new[] { "Application", "Device", "Etc", "Graphic", "GraphicSupport", "RenderTexture", "Screen", "Simple" },
				a.data.Keys.Where(k => k.StartsWith("DeviceInfo.")).Select(k => k.Substring(11)).OrderBy(k => k));
			Assert.Contains("\"Model\": \"Desktop Stand-in\"", a.data["DeviceInfo.Device"]);
			a.data.Remove("DeviceInfo.Device");
			DeviceInfo.Send();
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.False(a.data.ContainsKey("DeviceInfo.Device"));
			Assert.Empty(Host.Exceptions);
		}

		// Job 74: a build configuration with debug flags and a packet alarm: the panels load on demand, no attendance
		// book, the alarm logs each UserInfo packet and no other, no in-game log, the frame rate shown.
		[Fact]
		public void DebugFlagsOfTheBuildConfiguration()
		{
			ServeBuildConfiguration(text => text.Replace("InGameLog=true", "InGameLog=false").Replace("ShowFPS=false", "ShowFPS=true")
				+ "\nDebug.AsyncLoadPanels\nDebug.DisableCoinShop\nDebug.DisableAttendence\nPacket.UserInfo\n");

			StartUpToTheRefusal();
			Veteran();
			MoveOnAsLauncherWould();
			Assert.True(Until(() => IFSM.current == RALNEZO.FSM.IdleState.Inst && LobbyUIRoot.Inst != null
				&& LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy && Zenbeto.Network.Manager.INST.isQueueEmpty, 20));
			Assert.True(Until(() => MyAccount.Inst.AttendBook.IsAttendStreakRewarded));
			Assert.Null(AttendUIManager.Inst);
			Assert.NotNull(Object.FindObjectOfType<ScenePrefabLoader>());
			Assert.DoesNotContain("GaragePanel_N", Logged());
			Assert.True(BinaryProperty.debugVars.ContainsKey("DisableCoinShop"));
			Assert.Contains("PacketAlarm [RALNEZO.UserInfoReq]", Logged());
			Assert.Contains("PacketAlarm [RALNEZO.UserInfoRes]", Logged());
			Assert.DoesNotContain("PacketAlarm [RALNEZO.ListCarReq]", Logged());
			Assert.Null(Object.FindObjectOfType<InGameLog>());

			// The shop (loaded on demand), its cash tab: the coin button does nothing, no question, no cash.
			ClickLobbyButton(Define.LobbyAction.ShopOpen);
			Assert.True(Until(() => Object.FindObjectOfType<ShopUIManager>() != null && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Click(Object.FindObjectOfType<ShopUIManager>().transform.Find("Tabs/Cash").gameObject);
			BuyCashButton coins = Object.FindObjectsOfType<BuyCashButton>().Single(b => !b.isMito);
			Host.Frame();
			Click(coins.gameObject);
			Assert.Empty(Boxes());
			Assert.False(coins.selectImage.enabled);
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.DoesNotContain("/addcash", Logged());
			Assert.Equal(56, MyAccount.Inst.stock.cash);

			// The frame-rate display, placed as a scene holds it, stays with ShowFPS and counts the frames.
			GameObject fps = new GameObject("Performance", typeof(GUIText), typeof(FrameRate), typeof(MemoryUsage), typeof(Performance));
			Until(() => false, 0.5f);
			Assert.NotNull(fps.GetComponent<Performance>());
			Assert.NotEqual("0.00", fps.GetComponent<FrameRate>().GetString());
			Assert.Empty(Host.Exceptions);
		}
	}
}
