using System;
using System.Linq;
using RALNEZO;
using RALNEZO.UI.Lobby.Stage.Nation;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 54, 55, 61, 62, 64, 65, 66: the race from a stage started as in job 52 (Seoul - Easy, no helper, no
	// items) to its results and back to the lobby.
	public class RaceTests : GameTest
	{
		// From the lobby: the Stage button, Seoul, its first stage, Start; until the race waits at its start.
		Servers.Account StartTheRace()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			Click(Object.FindObjectOfType<StageButtonClick>().gameObject);
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty && Object.FindObjectOfType<StageUIManager>() != null));
			Transform panel = Object.FindObjectOfType<StageUIManager>().transform;
			Click(panel.Find("NormalWorld/seoul/Button").gameObject);
			Click(panel.Find("Nation/Grid").GetComponentsInChildren<UINormalStageWidget>()[0].gameObject);
			Click(panel.GetComponentInChildren<RALNEZO.UI.Lobby.Stage.Equipment.UIEquipment>().startButton);
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.PrefabName != null, 20));
			return a;
		}

		[Fact]
		public void TheStageBuildsItsTrackAndWeatherAroundTheWaitingCar()
		{
			StartTheRace();
			Assert.True(Until(() => !WeatherControl.Inst.enabled && CellManager.Inst.GetCell(2) != null, 5));

			// The panels of the in-game UI root; the track's first cells, each with its road, gates and drift zones.
			Assert.NotNull(IngameUIRoot.Inst.transform.Find("IngameUI.prefab"));
			Assert.NotNull(IngameUIRoot.Inst.transform.Find("GameResult.prefab"));
			Cell first = CellManager.Inst.GetCell(1);
			Assert.Same(first, PlayerStock.Inst.cell);
			Assert.True(first.transform.Find("Road").GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0);
			Assert.Equal(new[] { "EntranceGate", "ExitGate" }, first.GetComponentsInChildren<ICellGate>(true).Select(g => g.tag).OrderBy(t => t));
			Assert.NotNull(first.track);
			Assert.NotNull(CellManager.Inst.GetCell(2).track);
			// The weather preset Clear (Table/Local/Weather_Clear), its track material on the road prototypes.
			Assert.Equal("Clear", WeatherControl.Inst.currentWeather.name);
			Assert.Empty(Host.Exceptions);
		}
	}
}
