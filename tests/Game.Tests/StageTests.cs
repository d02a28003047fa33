/*
 * Runs the lobby's stage flow against the test server through the hosted game. Each test first
 * shapes the server's accounts and stages, then enters the lobby, then clicks UI objects found by
 * path under the single StageUIManager. It checks three things: widget states, the server-side
 * account, and the client's own stock. StagePanel, Find, Shown and NormalStages all resolve from
 * that one panel, so they work only once the lobby is loaded. Waits poll with Until, and each test
 * ends by asserting that Host.Exceptions is empty.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using RALNEZO;
using RALNEZO.UI.Lobby.Stage.Nation;
using RALNEZO.UI.Lobby.Stage.World;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 51-53: choosing a stage on the world map, preparing and starting the race (helper, usable items, stamina,
	// the Ingame scene), the boss panel.
	public class StageTests : GameTest
	{
		// The lobby of a returning account with two other players (the strangers who may help) and the event stages
		// the server runs: the first one open, the second behind it.
		Servers.Account EnterTheLobbyWithEvents(Action<Servers.Account> more = null)
		{
			// The account and event stages are set up while the start waits at the licence
			// refusal, before the game moves on into the lobby and asks the server for them.
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			OtherPlayers("Helper", "Rival");
			server.State.EventStages.Add(EventStage("ev_seoul_night", "ev_seoul", "Seoul Night Event", ""));
			// Tokyo Night names Seoul Night in req_clear_id and costs 5 stamina: it appears in the
			// event world only once the account holds a Seoul Night record, and the stamina test
			// relies on the 5.
			server.State.EventStages.Add(EventStage("ev_japan_night", "ev_japan", "Tokyo Night Event", "ev_seoul_night", 5));
			// The callback gets the account before the lobby is entered, so stage records, prices,
			// friends and help dates it adds are in place on the first load.
			more?.Invoke(a);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			return a;
		}

		/// <summary>
		/// required is the id whose record opens this stage, empty for none; the reward is a JSON
		/// string nested inside the object, not a nested object.
		/// </summary>
		static JObject EventStage(string id, string nation, string nationName, string required, long stamina = 1)
		{
			return new JObject { ["id"] = id, ["nationid"] = nation, ["nationname"] = nationName, ["stamina"] = stamina, ["support"] = 1,
				["req_clear_id"] = required, ["questid"] = "q_score_5000", ["reward"] = "{\"mito\":100}" };
		}

		/// <summary>
		/// FindObjectsOfTypeAll also returns inactive objects, so the panel is found while hidden
		/// (the no-car test asserts exactly that); Single throws unless there is exactly one.
		/// </summary>
		static StageUIManager StagePanel() { return Object.FindObjectsOfTypeAll(typeof(StageUIManager)).Cast<StageUIManager>().Single(); }

		/// <summary>
		/// Paths are relative to the panel; a path that is not there gives a null transform, and
		/// reading gameObject from it throws.
		/// </summary>
		static GameObject Find(string path) { return StagePanel().transform.Find(path).gameObject; }

		// The lobby's Stage button, clicked; until the panel is up and the helpers and event stages have come.
		static void OpenTheStages()
		{
			Click(Object.FindObjectOfType<StageButtonClick>().gameObject);
			// Both conditions are needed: the panel being active is not enough, the network queue
			// must also be empty so the helper and event-stage replies have been applied.
			Assert.True(Until(() => StagePanel().gameObject.activeInHierarchy && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		static string[] Shown(string path)
		{
			// Inactive icons are included by the search and then filtered by activeSelf, so the
			// result is only the nations switched on, in hierarchy order, e.g. just "seoul" while
			// Japan is shut.
			return Find(path).GetComponentsInChildren<UINationIcon>(true).Where(i => i.gameObject.activeSelf).Select(i => i.nationID).ToArray();
		}

		static UINormalStageWidget[] NormalStages()
		{
			// Without the include-inactive flag only active widgets come back, in hierarchy order,
			// so index 0 is the nation's first stage.
			return Find("Nation/Grid").GetComponentsInChildren<UINormalStageWidget>().ToArray();
		}

		[Fact]
		public void TheStageButtonOpensTheWorldMapWhereANationListsItsStagesAndTheEventWorldItsEvents()
		{
			EnterTheLobbyWithEvents();
			OpenTheStages();

			// The normal world: Seoul's first stage is open, Japan's needs Seoul's second.
			Assert.True(Find("NormalWorld").activeSelf);
			Assert.False(Find("EventWorld").activeSelf);
			Assert.Equal(new[] { "seoul" }, Shown("NormalWorld"));
			// The New mark is on because the account has no stage records yet.
			Assert.True(Find("NormalWorld/seoul/New").activeSelf);

			Click(Find("NormalWorld/seoul/Button"));
			Assert.True(Find("Nation").activeSelf);
			Assert.False(Find("NormalWorld").activeSelf);
			UINormalStageWidget[] stages = NormalStages();
			Assert.Equal(new[] { "Seoul - Easy", "Seoul - Normal" }, stages.Select(s => s.uiName.text));
			// Only the first stage is open: the second stays locked until the first has a record.
			Assert.Equal(new[] { false, true }, stages.Select(s => s.locked.activeSelf));
			Assert.Equal("- 1", stages[0].uiStamina.text);

			// Back to the world, then the event world: the server's event stages (ListEventStageRes).
			Click(Find("Nation/Close"));
			Assert.True(Find("NormalWorld").activeSelf);
			Click(Find("NormalWorld/Switch"));
			Assert.True(Find("EventWorld").activeSelf);
			Assert.Equal(new[] { "ev_seoul" }, Shown("EventWorld"));
			Host.Frame();
			Click(Find("EventWorld/ev_seoul/Button"));
			// Single: the Seoul event nation lists exactly one event stage.
			UIEventStageWidget evt = Find("Nation/Grid").GetComponentsInChildren<UIEventStageWidget>().Single();
						Assert.Equal("Seoul Night Event", evt.uiName.text);
			// The description is not among the fields EventStage sends.
			Assert.Equal("An event race through Seoul at night.", evt.uiDesc.text);
			Assert.True(evt.uiNewMark.activeSelf);

			// The stage-play UI prefab must load without the failure message in the log.
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/00_1StagePlay", Logged());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AStageStaysLockedUntilTheStageItNeedsIsCleared()
		{
			EnterTheLobbyWithEvents(a =>
			{
				a.stages.Add(new Servers.StageRec { id = "seoul_easy", state = 2 });
				a.stages.Add(new Servers.StageRec { id = "seoul_normal", state = 3 });
				// This record is what opens ev_japan_night, whose req_clear_id names
				// ev_seoul_night, so both event nations show below.
				a.eventStages.Add(new Servers.StageRec { id = "ev_seoul_night", state = 2 });
			});
			OpenTheStages();

			// Seoul's second stage is open, played and not cleared, so Japan stays shut; the second event is open.
			Assert.Equal(new[] { "seoul" }, Shown("NormalWorld"));
			Click(Find("NormalWorld/seoul/Button"));
			Assert.Equal(new[] { false, false }, NormalStages().Select(s => s.locked.activeSelf));
			Assert.Equal(new[] { false, false }, NormalStages().Select(s => s.uiNewMark.activeSelf));
			// Of the two records, only the first stage's shows its quest result as completed.
			Assert.Equal(new[] { true, false }, NormalStages().Select(s => s.uiQuestResult.completed.activeSelf));
			Click(Find("Nation/Close"));
			Click(Find("NormalWorld/Switch"));
			Assert.Equal(new[] { "ev_seoul", "ev_japan" }, Shown("EventWorld"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void WithoutACarTheStageButtonSaysToChooseOneAndOpensNothing()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			// With no cars and curcar 0 the account has no vehicle, so the Stage button shows a
			// box instead of the panel.
			a.cars.Clear();
			a.curcar = 0;
			MoveOnAsLauncherWould();
			EnterTheLobby();

			Click(Object.FindObjectOfType<StageButtonClick>().gameObject);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Select a vehicle to start.", Boxes().Single().message.text);
			Assert.False(StagePanel().gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBossButtonOpensTheBossPanelAndItsCloseButtonClosesIt()
		{
			EnterTheLobbyAsVeteran();
			// Found while inactive, which a plain FindObjectOfType would not do.
			BossUIManager boss = Object.FindObjectsOfTypeAll(typeof(BossUIManager)).Cast<BossUIManager>().Single();
			Assert.False(boss.gameObject.activeSelf);

			Click(Object.FindObjectOfType<BossButtonClick>().gameObject);
			Assert.True(boss.gameObject.activeSelf);
			// DCPanel.currentPanel follows the open panel: set when the boss panel opens, null
			// again after its close button.
			Assert.Same(boss, DCPanel.currentPanel);
			Click(boss.GetComponentInChildren<BossButton>().gameObject);
			Assert.False(boss.gameObject.activeSelf);
			Assert.Null(DCPanel.currentPanel);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void APlayerPicksAHelperAndItemsAndStartsTheRaceWhichWaitsAtItsStart()
		{
			Servers.Account a = EnterTheLobbyWithEvents(me =>
			{
				server.State.StageStamina["seoul_easy"] = 1;
				// The start fuel costs 100, shown on its button and taken from the account's gold
				// at the start.
				server.State.Prices["I_cs_startfuel"] = new long[] { 100, 0 };
			});
			OpenTheStages();
			Click(Find("NormalWorld/seoul/Button"));
			Click(NormalStages()[0].gameObject);

			// The equipment page: the stage's mission, the stranger as a helper, the four usable items (the turbo held).
			RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment equipment = Find("Equipment").GetComponent<RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment>();
			Assert.True(equipment.gameObject.activeSelf);
			Assert.Equal("1,000 m", equipment.mission.distanceLabel.text);
			Servers.Account helper = server.State.ByNickname("Helper");
			HelperNode[] nodes = equipment.grid.GetComponentsInChildren<HelperNode>();
			// Sorted, because the order of the helper nodes is not part of what is checked.
			Assert.Equal(new[] { "Helper", "Rival" }, nodes.Select(n => n.nameLB.text).OrderBy(n => n));
			HelperNode node = nodes.Single(n => n.nameLB.text == "Helper");
			// The turbo is held three times; after the start the account keeps 2.
			Assert.Equal("1/3", equipment.usableItem1.lbStack.text);
			Assert.Equal("100", equipment.usableItem2.lbMito.text);

			Click(node.gameObject);
			Click(equipment.usableItem1.gameObject);
			Click(equipment.usableItem2.gameObject);
			// The helper's check stays on after the two item clicks.
			Assert.True(node.checkBox.activeSelf);
			Click(equipment.startButton);

			// StartStageReq -> StartStageRes: the stamina, the turbo and the start fuel's price taken; the Ingame scene.
			Assert.True(Until(() => IngameUIRoot.Inst != null && IngameUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			// Stamina 4 less seoul_easy's cost of 1 gives 3; gold 1234 less the start fuel's 100.
			Assert.Equal(3, a.stamina);
			Assert.Equal(1234 - 100, a.gold);
			Assert.Equal(2, a.items.Single(i => i.id == "I_cs_turbo").stack);
			// The server notes the chosen helper's UserNo with a help date, which the 24-hour test
			// depends on.
			Assert.True(a.helpDates.ContainsKey(helper.UserNo));
			Assert.Equal(3, RALNEZO.Content.Instance.MyAccount.Inst.stock.stamina);
			Assert.Equal(1234 - 100, RALNEZO.Content.Instance.MyAccount.Inst.stock.mito);
			// The saved items follow the order they were clicked; the HUD list below is sorted
			// instead.
			Assert.Equal(new[] { "I_cs_turbo", "I_cs_startfuel" }, Pref.Inst.UsableItems);
			Assert.Equal(helper.UserNo, Pref.Inst.RaceBuddy);

			// The race waits at its start: the player's car built with its model, standing; the two items on the HUD.
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.PrefabName != null));
			Assert.Equal("car_hatch01", PlayerStock.Inst.PrefabName);
			// The car body holds exactly one child: the model built from the prefab.
			Assert.Equal(1, PlayerStock.Inst.transform.Find("Geometry/Body").childCount);
			Assert.False(PlayerStock.Inst.drive);
			Assert.Equal(0f, PlayerStock.Inst.curSpeed);
			Assert.Equal(new[] { "I_cs_startfuel", "I_cs_turbo" }, Object.FindObjectsOfType<UIIngameUsableItem>()
				.Select(i => i.GetComponent<UISprite>().spriteName).OrderBy(n => n));
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/00InGamePlay", Logged());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AHelperPickedBeforeLeavingTheStageIsNotSentWhenTheStageIsReopened()
		{
			Servers.Account a = EnterTheLobbyWithEvents(me => server.State.StageStamina["seoul_easy"] = 1);
			OpenTheStages();
			Click(Find("NormalWorld/seoul/Button"));
			Click(NormalStages()[0].gameObject);
			RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment equipment = Find("Equipment").GetComponent<RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment>();
			Click(equipment.grid.GetComponentsInChildren<HelperNode>().Single(n => n.nameLB.text == "Helper").gameObject);

			// Back, the stage again: no helper checked, and Start sends none.
			Click(equipment.transform.Find("Back").gameObject);
			Click(NormalStages()[0].gameObject);
			Assert.DoesNotContain(equipment.grid.GetComponentsInChildren<HelperNode>(), n => n.checkBox.activeSelf);
			Click(equipment.startButton);
			Assert.True(Until(() => IngameUIRoot.Inst != null && IngameUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			// With no helper chosen, RaceBuddy is 0 and the server records no help date.
			Assert.Equal(0, Pref.Inst.RaceBuddy);
			Assert.Empty(a.helpDates);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TooLittleStaminaStopsTheStartAndAnEventReplayCostsACashAfterAConfirmation()
		{
			// The event record makes Seoul Night a replay, which asks for a confirmation and costs
			// cash.
			Servers.Account a = EnterTheLobbyWithEvents(me => me.eventStages.Add(new Servers.StageRec { id = "ev_seoul_night", state = 2 }));
			server.State.StageStamina["ev_seoul_night"] = 1;
			OpenTheStages();
			Click(Find("NormalWorld/Switch"));
			Host.Frame();
			RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment equipment = Find("Equipment").GetComponent<RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment>();

			// Tokyo Night needs 5 stamina; the account has 4.
			Click(Find("EventWorld/ev_japan/Button"));
			Click(Find("Nation/Grid").GetComponentInChildren<UIEventStageWidget>().gameObject);
			Click(equipment.startButton);
			// The box is read right after the click with no wait, and closing it leaves no race
			// loading.
			Assert.Equal("Not enough stamina.", Boxes().Single().message.text);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 0));
			Assert.Null(IngameUIRoot.Inst);

			// Seoul Night, played before: its locker asks, the start asks again, then 1 cash and the stamina go.
			Click(equipment.transform.Find("Back").gameObject);
			Click(Find("Nation/Close"));
			Host.Frame();
			Click(Find("EventWorld/ev_seoul/Button"));
			UIEventStageWidget replay = Find("Nation/Grid").GetComponentInChildren<UIEventStageWidget>();
			// A played event shows its locker; tapping it asks once before the equipment page
			// opens.
			Assert.True(replay.uiLocker.activeSelf);
			Click(replay.uiLocker);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 0));
			Assert.True(equipment.gameObject.activeSelf);
			Click(equipment.startButton);
			Assert.Equal("Starting game will requires 1Cash and Stamina. Start Game?", Boxes().Single().message.text);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => IngameUIRoot.Inst != null && IngameUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			// One cash taken leaves 55, and the stamina drops from 4 to 3 by the event's cost of
			// 1.
			Assert.Equal(55, a.diamond);
			Assert.Equal(3, a.stamina);
			Assert.Equal(55, RALNEZO.Content.Instance.MyAccount.Inst.stock.cash);
			Assert.Equal(3, RALNEZO.Content.Instance.MyAccount.Inst.stock.stamina);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AFriendWhoHelpedInTheLast24HoursCannotBePickedAgain()
		{
			EnterTheLobbyWithEvents(me =>
			{
				OtherPlayers("Buddy", "Pal");
				foreach (string nickname in new[] { "Buddy", "Pal" })
				{
					Servers.Account friend = server.State.ByNickname(nickname);
					// The friendship is set on both accounts, each marking the other with 1.
					me.friends[friend.UserNo] = 1;
					friend.friends[me.UserNo] = 1;
				}
				// 3,600,000 ms is one hour, well inside the 24-hour limit, so Buddy cannot help
				// yet.
				me.helpDates[server.State.ByNickname("Buddy").UserNo] = Servers.GameState.NowMs() - 3600000;
			});
			OpenTheStages();
			Click(Find("NormalWorld/seoul/Button"));
			Click(NormalStages()[0].gameObject);
			// The friends' nodes (the server's stranger list names every other player, these two as well).
			HelperNode[] nodes = Find("Equipment").GetComponentsInChildren<HelperNode>().Where(n => n.friendMark.activeSelf).ToArray();
			HelperNode buddy = nodes.Single(n => n.nameLB.text == "Buddy"), pal = nodes.Single(n => n.nameLB.text == "Pal");

			// Buddy helped an hour ago: dimmed, and a tap picks no one; Pal can be picked.
			Assert.False(buddy.IsHelp);
			// A helper who cannot be picked is drawn at half alpha.
			Assert.Equal(0.5f, buddy.GetComponent<UIWidget>().alpha);
			Click(buddy.gameObject);
			Assert.False(buddy.checkBox.activeSelf);
			Assert.True(pal.IsHelp);
			Click(pal.gameObject);
			Assert.True(pal.checkBox.activeSelf);
			Assert.Empty(Host.Exceptions);
		}
	}
}
