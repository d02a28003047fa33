using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using RALNEZO.UI.Lobby.Stage.Nation;
using UnityEngine;
using Xunit;
using FSM = RALNEZO.FSM;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 67-68: a new account's first-time tutorial, its progress on the server, and the stage story dialogs.
	public class TutorialTests : GameTest
	{
		public TutorialTests()
		{
			server = new Servers.GameServer(0);
			server.Start();
			// The shop's gacha tab lists the cars of the data tables.
			server.State.LoadCatalog(Path.Combine(Root, "Build"));
		}

		[Fact]
		public void ANewAccountIsGuidedThroughTheTutorial()
		{
			EnterTheLobbyAsNewAccount();
			// Miki greets the new driver once the attendance book is closed; the player taps through her lines.
			Assert.True(Until(() => NPCDialog.Inst.IsShow));
			Assert.Equal("tut_001", TutorialProcess.Inst.ID);
			Assert.Contains("Hi! I'm Miki.", TapThrough());
			// Then the arrow points at the shop.
			Assert.Equal("tut_002", TutorialProcess.Inst.ID);
			Assert.Equal("Shop", Pointed()?.name);
			// While it runs, the back key does nothing (no quit box).
			Press(KeyCode.Escape);
			Assert.Empty(Boxes());
			Assert.DoesNotContain("Cannot find NPC texture", Logged());

			// The shop: Miki on the character tab, first free, shows no price; bought, she is noted for the next step.
			Click(Pointed());
			ShopUIManager shop = Single<ShopUIManager>();
			Assert.True(Until(Settled));
			Click(shop.transform.Find("Tabs/Character").gameObject);
			ShopCharacters characters = Single<ShopCharacters>();
			Assert.True(Until(Settled));
			Assert.False(characters.cashPrice.IsActive || characters.mitoPrice.IsActive);
			Buy(characters.purchase);
			Servers.Account a = server.State.Accounts.Single();
			Assert.Equal("ch_miki", a.characters.Single().id);
			Assert.Equal("tut_002:ch_miki,;", a.data["TutorialData"]);

			// Choosing her as the driver (the arrow on Purchase again: the box asks) passes the check point, saved on the
			// device and the server.
			Assert.Equal("tut_003", TutorialProcess.Inst.ID);
			Assert.Same(characters.purchase, Pointed());
			Click(Pointed());
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_004" && Settled()));
			Assert.Equal("ch_miki", a.curcharacter);
			Assert.Equal("tut_004", PlayerPrefs.GetString("TutorialID"));
			Assert.True(Until(() => a.data.ContainsKey("TutorialID") && a.data["TutorialID"] == "tut_004"));

			// The first car, free too, from the vehicle tab.
			Click(shop.transform.Find("Tabs/Vehicle").gameObject);
			ShopVehicles vehicles = Single<ShopVehicles>();
			Assert.True(Until(Settled));
			Assert.False(vehicles.cashPrice.IsActive || vehicles.mitoPrice.IsActive);
			Buy(vehicles.purchase);
			long hatch = a.cars.Single().gid;
			Assert.Equal("car_hatch01", a.cars.Single().id);
			Assert.Equal(5000, a.gold);
			Assert.Equal("tut_005", TutorialProcess.Inst.ID);

			// Into it: the arrow on the garage, then on the new car's row; the player boards it (the car page's Equip, lifted
			// above the tutorial's mask).
			Click(shop.transform.Find("Close").gameObject);
			Assert.Equal("Garage", Pointed()?.name);
			Click(Pointed());
			Assert.True(Until(() => Pointed()?.GetComponent<SynthVehicleKey>() != null));
			SynthVehicleKey row = Pointed()?.GetComponent<SynthVehicleKey>();
			Assert.Equal(hatch, row.vehicleInst.stock.GID);
			Click(row.gameObject);
			Assert.Equal("Equip", Pointed()?.name);
			Assert.True(Pointed().GetComponent<UIWidget>().depth > TutorialManager.Inst.Panel.depth);
			Click(Pointed());
			Assert.True(Until(() => Boxes().Length == 1));
			Click(Boxes()[0].yesButton);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_006" && Settled()));
			Assert.Equal(hatch, MyAccount.Inst.vehicle.stock.GID);

			// Miki again.
			Assert.True(NPCDialog.Inst.IsShow);
			Assert.Contains("You're ready to race.", TapThrough());
			Assert.Equal("tut_007", TutorialProcess.Inst.ID);

			// The first stage: the arrow on the lobby's Stage button, then on Seoul's first stage, shown as the tutorial's
			// (strangers to help: the equipment page lists those of a search with more than one result).
			OtherPlayers("Helper", "Rival");
			Assert.Equal("Stage", Pointed()?.name);
			Click(Pointed());
			StageUIManager stages = Single<StageUIManager>();
			Assert.True(Until(() => stages.gameObject.activeInHierarchy && Settled()));
			Click(stages.transform.Find("NormalWorld/seoul/Button").gameObject);
			Assert.True(Until(() => Pointed()?.GetComponent<UINormalStageWidget>() != null));
			// The finger comes a few frames after the list opens (the grid lays it out again meanwhile).
			Host.Frames(5);
			UINormalStageWidget first = Pointed()?.GetComponent<UINormalStageWidget>();
			Assert.Equal("Tutorial Stage", first.uiName.text);
			Assert.Equal("- 0", first.uiStamina.text);
			Click(Pointed());

			// The race is run in a loaner car, and the arrow is on Start: the race starts with no StartStageReq (the
			// stamina stays), the tutorial going on in it.
			Assert.Equal("tut_008", TutorialProcess.Inst.ID);
			Assert.Equal("car_sport01", MyAccount.Inst.vehicle.stock.ID);
			Assert.Equal("Start", Pointed()?.name);
			Click(Pointed());
			Assert.Equal("tut_009", TutorialProcess.Inst.ID);
			Assert.True(Until(() => IngameUIRoot.Inst != null && IngameUIRoot.Inst.loadingStep == Loading.Step.Finished1 && Settled(), 20));
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.PrefabName != null));
			Assert.Equal("car_sport01", PlayerStock.Inst.PrefabName);
			Assert.Equal(5, a.stamina);
			Assert.DoesNotContain("StartStageReq", Logged());
			// Paused, the menu's Abort is dimmed (AbortGameButton) while the tutorial runs.
			Click(IngameUIRoot.Inst.GetComponentInChildren<PauseButton>().gameObject);
			PauseMenu menu = Object.FindObjectsOfTypeAll(typeof(PauseMenu)).Cast<PauseMenu>().Single(m => m != null);
			Assert.Equal(0.7f, menu.transform.Find("Abort").GetComponent<UIWidget>().alpha, 3);
			Click(menu.transform.Find("Resume").gameObject);

			// The car nears the first corner, the drift waits for the perfect zone, then the game stops for the
			// player's swipe on the tutorial's touch layer.
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_011", 60));
			TutorialTouch touch = TutorialManager.Inst.touch;
			Assert.True(touch.gameObject.activeInHierarchy);
			touch.touch.SendMessage("OnPress", true);
			touch.touch.SendMessage("OnDrag", new Vector2(100f, 0f));
			touch.touch.SendMessage("OnPress", false);
			Assert.False(touch.gameObject.activeInHierarchy);
			// A perfect drift through the corner, and its booster; then the tutorial waits for the HUV, which comes on
			// the road ahead as in any race (HUVManager, half a minute in).
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_014", 20));
			Assert.Equal(1, GameRecord.Inst.driftcntperfect);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_015", 90));
			Assert.Equal(1, GameRecord.Inst.huvSpawned);

			// The booster gauge is filled and the arrow is on the Booster button: the player taps it, the boost burns out,
			// and the race may end.
			Assert.Equal("Booster", Pointed()?.name);
			Click(Pointed());
			Assert.Equal("tut_016", TutorialProcess.Inst.ID);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_017", 20));
			Assert.False(TutorialProcess.Inst.ignore.DontIngameOver);

			// The tank runs dry and the result boards show, with no mito: the run is not sent. The player taps the screen past
			// the counters, then Close.
			NearlyEmptyTheTank();
			Assert.True(Until(() => GameResultPanel.Inst != null, 20));
			GameResultPanel result = GameResultPanel.Inst;
			UILabel total = result.score.transform.Find("TotalScore/Value").GetComponent<UILabel>();
			UILabel mito = result.score.transform.Find("Mito/Value").GetComponent<UILabel>();
			Assert.True(Until(() => total.text == GameRecord.Inst.score.Thousand() && mito.gameObject.activeInHierarchy, 10));
			Assert.Equal("0", mito.text);
			Click(result.transform.Find("Screen").gameObject);
			Assert.True(Until(() => result.closeButton.activeSelf, 10));
			Click(result.closeButton);

			// Back in the lobby in the player's own car, the step after the race saved: the server sends its rewards, a part
			// and a car, as mail; the arrow is on the mailbox.
			Assert.True(Until(() => LobbyUIRoot.Inst != null && LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && Settled(), 20));
			Assert.Equal(hatch, MyAccount.Inst.vehicle.stock.GID);
			Assert.Null(DevSetup.Inst.dev.debug.trackList);
			Assert.Equal("tut_018", TutorialProcess.Inst.ID);
			Assert.Equal("tut_018", PlayerPrefs.GetString("TutorialID"));
			Assert.Equal("tut_018", a.data["TutorialID"]);
			Assert.Equal(new[] { "tutorialreward", "tutorialreward" }, a.messages.Select(m => m.sendername));
			Assert.DoesNotContain("EndStageReq", Logged());
			Assert.Equal("Message", Pointed()?.name);
			Click(Pointed());

			// The mailbox: the part taken, then the car.
			MessageUIManager mailbox = LobbyUIRoot.Inst.GetComponentsInChildren<MessageUIManager>(true).Single();
			MessageNode[] mails = mailbox.GetComponentsInChildren<MessageNode>(false);
			Assert.Equal("tut_019", TutorialProcess.Inst.ID);
			Click(mails.Single(n => !n.vehicleRoot.activeSelf).takeItButton);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_020" && Settled()));
			Click(mails.Single(n => n.vehicleRoot.activeSelf).takeItButton);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_021" && Settled()));
			long part = a.items.Single(i => i.id == "item_parts_speed_small").gid, sedan = a.cars.Single(c => c.id == "car_sedan01").gid;
			Assert.Empty(a.messages);
			Click(mailbox.transform.Find("Close").gameObject);

			// A part fitted: the garage, the speed slot (the parts inventory opens), the part the mail gave, the slot again.
			Assert.Equal("Garage", Pointed()?.name);
			Click(Pointed());
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_022" && Pointed()?.name == "Speed1", 20));
			Click(Pointed());
			Assert.Equal("tut_023", TutorialProcess.Inst.ID);
			Assert.True(Until(() => Pointed()?.transform.parent.GetComponent<GaragePartsWidget>() != null));
			Host.Frames(5);
			Assert.Equal(part, ((RALNEZO.Content.Instance.Item)Pointed().transform.parent.GetComponent<GaragePartsWidget>().draggableWidget.IContent).stock.GID);
			Click(Pointed());
			Assert.Equal("tut_024", TutorialProcess.Inst.ID);
			Assert.Equal("Speed1", Pointed()?.name);
			Click(Pointed());
			Assert.True(Until(() => a.Item(part).cargid == hatch && Settled()));
			Assert.Equal(1, MyAccount.Inst.vehicle.PhysicalPartsCount());

			// Two cars merged: the synthesis tab, the player's car as the base, the new one as the material, Start, OK.
			Assert.Equal("tut_025", TutorialProcess.Inst.ID);
			Assert.Equal("Synthesis", Pointed()?.name);
			Click(Pointed());
			Assert.Equal("tut_026", TutorialProcess.Inst.ID);
			Assert.True(Until(() => Pointed()?.GetComponent<SynthVehicleKey>() != null));
			Assert.Equal(hatch, Pointed()?.GetComponent<SynthVehicleKey>().vehicleInst.stock.GID);
			Click(Pointed());
			Assert.Equal("tut_027", TutorialProcess.Inst.ID);
			Assert.True(Until(() => Pointed()?.GetComponent<SynthVehicleKey>() != null));
			Assert.Equal(sedan, Pointed()?.GetComponent<SynthVehicleKey>().vehicleInst.stock.GID);
			Click(Pointed());
			Assert.Equal("tut_028", TutorialProcess.Inst.ID);
			CarSynthesis synthesis = Object.FindObjectOfType<CarSynthesis>();
			Click(synthesis.transform.Find("Start").gameObject);
			Assert.True(Until(() => Boxes().Length == 1));
			Click(Boxes()[0].yesButton);
			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_029"));

			// The level-up board done, the tutorial is over: its last step saved on the device and the server.
			Assert.True(Until(() => TutorialProcess.Inst.IsFinish && Settled(), 20));
			Assert.Null(a.Car(sedan));
			Assert.Equal(2, a.Car(hatch).level);
			Assert.Equal(5000 - 500, a.gold);
			Assert.Equal("tut_029", PlayerPrefs.GetString("TutorialID"));
			Assert.True(Until(() => a.data["TutorialID"] == "tut_029"));
			Assert.False(TutorialManager.Inst.gameObject.activeSelf);
			Assert.False(TutorialManager.Inst.IsEnable || NPCDialog.Inst.IsShow);
			Assert.DoesNotContain("Exception Position", Logged());
			Assert.Empty(Host.Exceptions);
		}

		// A returning account on a new device resumes at the step its server data names (it had bought Miki): the
		// first car.
		[Fact]
		public void AReturningAccountResumesWhereItStopped()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			a.cars.Clear();
			a.curcar = 0;
			a.data["TutorialID"] = "tut_004";
			a.data["TutorialData"] = "tut_002:ch_miki,;";
			MoveOnAsLauncherWould();
			EnterTheLobby();

			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_004" && TutorialManager.Inst.IsEnable));
			Assert.Equal("Shop", Pointed()?.name);
			List<string> bought;
			Assert.True(TutorialProcess.Inst.Get("tut_002", out bought));
			Assert.Equal(new[] { "ch_miki" }, bought);
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.Equal("", PlayerPrefs.GetString("TutorialID"));
			Assert.Empty(Host.Exceptions);
		}

		// Debug.DisableTutorial in the build configuration: a new account's lobby has no tutorial.
		[Fact]
		public void TheBuildConfigurationCanSwitchTheTutorialOff()
		{
			ServeBuildConfiguration(text => text + "\nDebug.DisableTutorial\n");

			EnterTheLobbyAsNewAccount();
			Host.Frames(30);
			Assert.False(TutorialManager.Inst.IsEnable);
			Assert.False(TutorialManager.Inst.gameObject.activeSelf);
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.Equal("tut_001", TutorialProcess.Inst.ID);
			Assert.Empty(Host.Exceptions);
		}

		// Job 68: a returning account's first run of a stage: its story (Jina, then Miki) plays once the race's intro
		// camera has ended, and the player taps through it; the opening's intro lines are loaded.
		[Fact]
		public void AStageNeverPlayedStartsWithItsStory()
		{
			StartTheRace();
			// Seoul's first stage, never played, set its story when it was tapped.
			Assert.Equal("sc_seoul_easy_01", ScenarioProcess.Inst.ID);
			Assert.True(Until(() => IngameUIRoot.Inst.loadingStep == Loading.Step.Finished1 && Settled()));
			RALNEZO.Content.Flyweight.Opening intro;
			Assert.True(RALNEZO.Content.Flyweight.Opening.POOL.Get("op_001", out intro));
			Assert.Equal("Welcome to the night streets of Seoul.", intro.content);

			// Once the race is ready, the intro camera's end (IngameUIRoot).
			Assert.True(Until(() => NPCDialog.Inst.IsShow));
			Assert.True(TutorialManager.Inst.IsPause);
			Assert.Contains("So you're the new driver in town?", TapThrough(() => ScenarioProcess.Inst.ID));
			Assert.Equal("sc_seoul_easy_02", ScenarioProcess.Inst.ID);
			Assert.Contains("Show me what you can do on these streets.", TapThrough(() => ScenarioProcess.Inst.ID));
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.False(TutorialManager.Inst.gameObject.activeSelf);
			Assert.False(TutorialManager.Inst.IsPause);
			Assert.Empty(Host.Exceptions);
		}

		// A new account (nickname Rookie) from the start into the lobby, the attendance book closed.
		void EnterTheLobbyAsNewAccount()
		{
			StartUpToTheRefusal();
			MoveOnAsLauncherWould();
			// The player types once the Login scene has loaded.
			Assert.True(Until(() => IFSM.current == FSM.UCB.WaitNickname.Inst && !LoadingCon.isBusy, 20));
			LoginManager login = Object.FindObjectOfType<LoginManager>();
			login.inputNickname.value = "Rookie";
			Click(login.transform.Find("OK").gameObject);
			EnterTheLobby();
		}

		static T Single<T>() where T : Component
		{
			return Object.FindObjectsOfTypeAll(typeof(T)).Cast<T>().Single();
		}

		// The shop's purchase button, then the popup's OK: until the reply is in.
		static void Buy(GameObject purchase)
		{
			Click(purchase);
			Assert.True(Until(DCPopup.IsLocked));
			Click(DCPopup.Inst.yesButton);
			Assert.True(Until(() => DCPopup.Inst == null && Settled()));
		}

		// What the tutorial's arrow points at (it sits beside its target, on screen); null when it is not shown.
		static GameObject Pointed()
		{
			UIArrow arrow = TutorialManager.Inst.Arrow;
			return arrow.arrowPoint.gameObject.activeInHierarchy ? arrow.transform.parent.gameObject : null;
		}
	}
}
