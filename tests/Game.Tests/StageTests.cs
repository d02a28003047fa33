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
		// The lobby of a returning account with the event stages the server runs: the first one open, the second
		// behind it.
		Servers.Account EnterTheLobbyWithEvents(Action<Servers.Account> more = null)
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			server.State.EventStages.Add(EventStage("ev_seoul_night", "ev_seoul", "Seoul Night Event", ""));
			server.State.EventStages.Add(EventStage("ev_japan_night", "ev_japan", "Tokyo Night Event", "ev_seoul_night"));
			more?.Invoke(a);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			return a;
		}

		static JObject EventStage(string id, string nation, string nationName, string required)
		{
			return new JObject { ["id"] = id, ["nationid"] = nation, ["nationname"] = nationName, ["stamina"] = 1, ["support"] = 1,
				["req_clear_id"] = required, ["questid"] = "q_score_5000", ["reward"] = "{\"mito\":100}" };
		}

		static StageUIManager StagePanel() { return Object.FindObjectsOfTypeAll(typeof(StageUIManager)).Cast<StageUIManager>().Single(); }

		static GameObject Find(string path) { return StagePanel().transform.Find(path).gameObject; }

		// The lobby's Stage button, clicked; until the panel is up and the helpers and event stages have come.
		static void OpenTheStages()
		{
			Click(Object.FindObjectOfType<StageButtonClick>().gameObject);
			Assert.True(Until(() => StagePanel().gameObject.activeInHierarchy && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		static string[] Shown(string path)
		{
			return Find(path).GetComponentsInChildren<UINationIcon>(true).Where(i => i.gameObject.activeSelf).Select(i => i.nationID).ToArray();
		}

		static UINormalStageWidget[] NormalStages()
		{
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
			Assert.True(Find("NormalWorld/seoul/New").activeSelf);

			Click(Find("NormalWorld/seoul/Button"));
			Assert.True(Find("Nation").activeSelf);
			Assert.False(Find("NormalWorld").activeSelf);
			UINormalStageWidget[] stages = NormalStages();
			Assert.Equal(new[] { "Seoul - Easy", "Seoul - Normal" }, stages.Select(s => s.uiName.text));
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
			UIEventStageWidget evt = Find("Nation/Grid").GetComponentsInChildren<UIEventStageWidget>().Single();
						Assert.Equal("Seoul Night Event", evt.uiName.text);
			Assert.Equal("An event race through Seoul at night.", evt.uiDesc.text);
			Assert.True(evt.uiNewMark.activeSelf);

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
				a.eventStages.Add(new Servers.StageRec { id = "ev_seoul_night", state = 2 });
			});
			OpenTheStages();

			// Seoul's second stage is open, played and not cleared, so Japan stays shut; the second event is open.
			Assert.Equal(new[] { "seoul" }, Shown("NormalWorld"));
			Click(Find("NormalWorld/seoul/Button"));
			Assert.Equal(new[] { false, false }, NormalStages().Select(s => s.locked.activeSelf));
			Assert.Equal(new[] { false, false }, NormalStages().Select(s => s.uiNewMark.activeSelf));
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
	}
}
