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
		// Job 69: in the pause menu of a race, Low is kept for the next launch; the quality panel shows the level, up and
		// down change it, and the glow choice switches the race's main camera's glow.
		[Fact]
		public void GraphicsQualityInThePauseMenu()
		{
			StartTheRace();
			OpenThePauseMenu();

			GameQuality quality = Object.FindObjectOfType<GameQuality>();
			Click(quality.lowBtn);
			Assert.Equal("LOW", PlayerPrefs.GetString("GameQuality"));
			Assert.True(quality.lowMark.activeSelf);
			Assert.False(quality.highMark.activeSelf);

			// The race's main camera carries the glow (the panel shows it as it opens); the player picks No, then Yes.
			Glow11.Glow11 glow = GameObject.FindWithTag("MainCamera").GetComponent<Glow11.Glow11>();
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
			Assert.False(glow.enabled);
			panel.rendering.glow.value = "Yes";
			Assert.True(glow.enabled);
			Assert.Empty(Host.Exceptions);

			// The next launch starts at Low.
			Host.Reset(Path.Combine(Root, "src"), dataFolder);
			ResetGameStatics();
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			Assert.Equal(Define.Quality.Low, GameStartingInfo.quality);
		}

		// Job 70: the pause menu's Option button opens the option window, whose sliders set the effects volume (a
		// button's click sound) and the music volume; Back returns to the menu.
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

			Options(("SFXVolume", 0.5f), ("BGMVolume", 0.25f));
			Click(button);
			Assert.Equal(0.5f, ui.lastOneShotVolume);
			Assert.Equal(0.25f, music.volume, 3);

			// Effects off: the click plays nothing.
			Options(("SFXVolume", 0f));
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

		// From the pause menu: the Option button, the sliders dragged to their values, Back.
		static void Options(params (string slider, float value)[] values)
		{
			PauseMenu menu = Object.FindObjectOfType<PauseMenu>();
			Click(menu.transform.Find("Option").gameObject);
			OptionWindow window = Object.FindObjectOfType<OptionWindow>();
			Assert.False(menu.gameObject.activeSelf);
			Host.Frame();
			foreach (var (slider, value) in values)
				window.transform.Find(slider).GetComponent<UISlider>().value = value;
			Click(window.transform.Find("Back").gameObject);
			Assert.True(menu.gameObject.activeSelf);
			Assert.False(window.gameObject.activeSelf);
		}

		// Job 75: the lobby's top panel shows the build version, version code and asset bundle version; with ShowFPS off
		// (the shipped configuration) the frame-rate display has removed itself.
		[Fact]
		public void TheBuildVersionLabel()
		{
			EnterTheLobbyAsVeteran();
			Assert.Equal("1.0.0.100.1.1", Object.FindObjectOfType<MainFrameUIManager>().transform.Find("BuildVersion").GetComponent<UILabel>().text);
			Assert.Null(Object.FindObjectOfType<Performance>());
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

		// Job 76: GamePortal launched once BinaryProperty is ready; a new account's nickname tracked as a registration, and
		// the next launch's login as a sign-in, each with the account's userid.
		[Fact]
		public void AnalyticsLaunchesOnceAndTracksRegisterAndSignIn()
		{
			int before = GPAndroid.Calls.Count;
			ReachNicknamePrompt();
			Assert.Equal(new[] { "launchApp CRIEN production message" }, GPAndroid.Calls.Skip(before).Where(c => c.StartsWith("launchApp")));
			string userid = server.State.ByUcb(RALNEZO.FSM.UCB.GetUCBSession.ucbSession).userid;
			LoginManager login = Object.FindObjectOfType<LoginManager>();
			login.inputNickname.value = "Racer";
			Click(login.transform.Find("OK").gameObject);
			Assert.True(Until(() => StatesOpened().Contains("OpenFirstGameScene")));
			Assert.Equal(new[] { "trackEvent registration user_channel=googleplay user_uuid=" + userid }, GPAndroid.Calls.Skip(before).Where(c => c.StartsWith("trackEvent")));

			// The next launch: the saved userid logs in with its nickname.
			Host.Reset(Path.Combine(Root, "src"), dataFolder);
			ResetGameStatics();
			before = GPAndroid.Calls.Count;
			StartUpToTheRefusal();
			MoveOnAsLauncherWould();
			Assert.True(Until(() => StatesOpened().Contains("OpenFirstGameScene"), 20));
			Assert.Equal(new[] { "trackEvent signin user_uuid=" + userid }, GPAndroid.Calls.Skip(before).Where(c => c.StartsWith("trackEvent")));
			Assert.Empty(Host.Exceptions);
		}

		// Job 77: at login, the start-up summary and the seven sections reach the account's data.
		[Fact]
		public void TheDeviceReportReachesTheAccountsData()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			Assert.Equal("Device:Desktop Stand-in, OS: " + SystemInfo.operatingSystem + ", CPU:" + SystemInfo.processorType + " Core:" + SystemInfo.processorCount
				+ ", RAM: 8192, GPU: Null Device, Ver: " + SystemInfo.graphicsDeviceVersion + ", VRAM: 512, Screen: " + Screen.width + "x" + Screen.height
				+ ", Lang: " + Application.systemLanguage, a.data["DeviceInfo.Simple"]);
			Assert.Equal(new[] { "Application", "Device", "Etc", "Graphic", "GraphicSupport", "RenderTexture", "Screen", "Simple" },
				a.data.Keys.Where(k => k.StartsWith("DeviceInfo.")).Select(k => k.Substring(11)).OrderBy(k => k));
			Assert.Contains("\"Model\": \"Desktop Stand-in\"", a.data["DeviceInfo.Device"]);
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

			// The lobby's frame-rate display stays with ShowFPS and counts the frames.
			GameObject fps = Object.FindObjectOfType<Performance>().gameObject;
			Until(() => false, 0.5f);
			Assert.NotNull(fps.GetComponent<Performance>());
			Assert.NotEqual("0.00", fps.GetComponent<FrameRate>().GetString());
			Assert.Empty(Host.Exceptions);
		}
	}
}
