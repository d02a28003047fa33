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

		// The race's start: EngineStart, which the intro that would raise it (not in the tree) leaves to the test.
		static void GoRace()
		{
			Assert.True(Until(() => !WeatherControl.Inst.enabled && CellManager.Inst.GetCell(2) != null, 5));
			Singleton<SimplePool<EngineStart>>.Inst.Create().Execute();
		}

		// A finger on the screen for the next frames (x, y in pixels), as the user's.
		static void Touch(float x, TouchPhase phase)
		{
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(x, 360f), phase = phase });
		}

		[Fact]
		public void ALeftAndARightTouchSteerTheCarThatDrivesAlongTheTrack()
		{
			StartTheRace();
			GoRace();
			Until(() => false, 1);
			Assert.True(PlayerStock.Inst.drive);
			Assert.True(PlayerStock.Inst.curSpeed > 0f);
			Vector3 start = PlayerStock.Inst.transform.position;

			Touch(200f, TouchPhase.Began);
			Host.Frame();
			Touch(200f, TouchPhase.Stationary);
			Host.Frame();
			Assert.Equal(Define.UserInput.LeftTurn, PlayerStock.Inst.SteerInput);
			Touch(1100f, TouchPhase.Began);
			Host.Frame();
			Touch(1100f, TouchPhase.Stationary);
			Host.Frame();
			Assert.Equal(Define.UserInput.RightTurn, PlayerStock.Inst.SteerInput);
			Input.SetTouches();
			Until(() => false, 1);
			Assert.True(Vector3.Distance(start, PlayerStock.Inst.transform.position) > 10f);
			Assert.Empty(Host.Exceptions);
		}
	}
}
