using System;
using System.Linq;
using RALNEZO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 54, 55, 61, 62, 64, 65, 66: the race from a stage started as in job 52 (Seoul - Easy, no helper, no
	// items) to its results and back to the lobby.
	public class RaceTests : GameTest
	{
		[Fact]
		public void TheStageBuildsItsTrackBuildingsAndWeatherAroundTheWaitingCar()
		{
			QualitySettings.SetQualityLevel(5);	// a level the pause menu's quality buttons may have left
			StartTheRace();
			Assert.True(Until(() => !WeatherControl.Inst.enabled && CellManager.Inst.GetCell(2) != null, 5));
			// The Ingame scene forces the fastest level it knows (3).
			Assert.Equal(3, QualitySettings.GetQualityLevel());

			// The panels of the in-game UI root; the track's first cells, each with its road, gates and drift zones.
			Assert.NotNull(IngameUIRoot.Inst.transform.Find("IngameUI.prefab"));
			Assert.NotNull(IngameUIRoot.Inst.transform.Find("GameResult.prefab"));
			Cell first = CellManager.Inst.GetCell(1);
			Assert.Same(first, PlayerStock.Inst.cell);
			Assert.True(first.transform.Find("Road").GetComponent<MeshFilter>().sharedMesh.vertices.Length > 0);
			Assert.Equal(new[] { "EntranceGate", "ExitGate" }, first.GetComponentsInChildren<ICellGate>(true).Select(g => g.tag).OrderBy(t => t));
			Assert.NotNull(first.track);
			Assert.NotNull(CellManager.Inst.GetCell(2).track);
			// Buildings of the stage's group (bg_city) placed along the cell, a few each frame.
			Assert.True(Until(() => first.buildings != null && first.buildings.Count > 0, 5));
			Assert.StartsWith("bld_city", first.buildingHolder.GetChild(0).name);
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
			// The chase camera keeps close behind the car.
			Assert.InRange(Vector3.Distance(Camera.main.transform.position, PlayerStock.Inst.transform.position), 1f, 30f);
			// A cinematic shot (CinematicCamActions; what plays one is not in the tree) hides the in-game UI while it runs.
			CinematicCamActions shot = Singleton<SimplePool<CinematicCamActions>>.Inst.Create();
			shot.action = Define.CinematicAction.Play;
			shot.Execute();
			Assert.False(IngameUIRoot.Inst.gameObject.activeSelf);
			shot = Singleton<SimplePool<CinematicCamActions>>.Inst.Create();
			shot.action = Define.CinematicAction.End;
			shot.Execute();
			Assert.True(IngameUIRoot.Inst.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PauseStopsTheRaceResumeGoesOnAndAbortLosesTheRunAndGoesBackToTheLobby()
		{
			Servers.Account a = StartTheRace();
			GoRace();
			Until(() => false, 0.5f);
			PauseMenu menu = Object.FindObjectsOfTypeAll(typeof(PauseMenu)).Cast<PauseMenu>().Single(m => m != null);

			// Pause: the menu, time stopped, the sound paused; Resume: on again.
			Click(IngameUIRoot.Inst.GetComponentInChildren<PauseButton>().gameObject);
			Assert.True(menu.gameObject.activeSelf);
			Assert.True(Pause.Inst.IsPause);
			Assert.Equal(0f, Time.timeScale);
			Vector3 at = PlayerStock.Inst.transform.position;
			Until(() => false, 0.3f);
			Assert.Equal(at, PlayerStock.Inst.transform.position);
			Click(menu.transform.Find("Resume").gameObject);
			Assert.False(menu.gameObject.activeSelf);
			Assert.False(Pause.Inst.IsPause);
			Assert.Equal(1f, Time.timeScale);

			// The system's pause (the app sent to the background) pauses by itself.
			IngameUIRoot.Inst.SendMessage("OnApplicationPause", true);
			Assert.True(Pause.Inst.IsPause);
			Assert.True(menu.gameObject.activeSelf);

			// Abort: "All progress will be lost", then the lobby; the run is not sent.
			Click(menu.transform.Find("Abort").gameObject);
			Assert.Equal("All progress will be lost..", Boxes().Single().message.text);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => LobbyUIRoot.Inst != null && LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			Assert.Null(IngameUIRoot.Inst);
			Assert.Empty(a.stages);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheEndOfARaceSendsTheRunShowsTheBoardsInOrderAndCloseGoesBackToTheLobby()
		{
			Servers.Account a = StartTheRace();
			GoRace();
			Until(() => false, 1);
			Singleton<GameRecord>.Inst.score = 12345;
			Singleton<GameRecord>.Inst.distance = 1500;
			Singleton<GameRecord>.Inst.mito = 30;

			// EndGame (not an abort): its sender is not in the tree, so the test raises it, as the race's end would.
			EndGame end = EndGame.Instance();
			end.abort = false;
			end.Execute();
			GameResultPanel result = GameResultPanel.Inst;
			Assert.True(Until(() => result.gameObject.activeSelf && result.closeButton.activeSelf, 20));

			// EndStageReq -> EndStageRes: the stage cleared (its quest, 1,000 m, done), the mito and experience paid.
			Assert.Equal(2, a.stages.Single(st => st.id == "seoul_easy").state);
			Assert.Equal(1234 + 30, a.gold);
			Assert.Equal(123, a.characters[0].exp);
			Assert.Equal(1234 + 30, RALNEZO.Content.Instance.MyAccount.Inst.stock.mito);
			Assert.Equal(Define.StageState.Cleared, RALNEZO.Content.Helper.StageHelper.State(Pref.Inst.IStageInst));
			// The best score and distance kept on the device (Utility.SaveStageRecord).
			RALNEZO.Content.Flyweight.IStage fly = RALNEZO.Content.Helper.StageHelper.IFlyweight(Pref.Inst.IStageInst);
			Assert.Equal(12345, Utility.LoadStageRecord(fly, true));
			Assert.Equal(1500, Utility.LoadStageRecord(fly, false));
			// The boards in order: the mission (succeeded), the score; no level-up, no box to show.
			Assert.True(result.mission.finished && result.score.finished);
			Assert.False(result.levelup.gameObject.activeSelf);
			Assert.True(result.mission.GetComponent<MissionBoard>().succeed.activeSelf);
			Assert.True(Pause.Inst.IsPause);

			Click(result.closeButton);
			Assert.True(Until(() => LobbyUIRoot.Inst != null && LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FuelBurnsEachSecondRefillsAtACheckpointWarnsWhenLowAndAnEmptyTankEndsTheDrive()
		{
			StartTheRace();
			GoRace();
			PlayerStock car = PlayerStock.Inst;
			UIFuelWarningScreen warning = Object.FindObjectsOfTypeAll(typeof(UIFuelWarningScreen)).Cast<UIFuelWarningScreen>().Single(w => w != null);
			Assert.Equal(50f, car.CurMainFuel);
			float t0 = Time.time;
			Until(() => Time.time - t0 >= 2f);
			Assert.InRange(car.CurMainFuel, 47.5f, 48.5f);
			Assert.False(warning.gameObject.activeSelf);

			// A checkpoint (PlayerPassCheckPoint: the part that raises it in a race is not in the tree) adds
			// Seoul - Easy's 20 to 30 seconds, less 1 for each checkpoint passed (this first one).
			car.CurMainFuel = 12f;	// the tank some 36 s on, not run to keep the test short
			float before = car.CurMainFuel;
			PlayerPassCheckPoint.EXECUTE();
			Assert.InRange(car.CurMainFuel - before, 19f, 29f);

			// Under a fifth of the tank the warning shows; the empty tank stops the car (GameOver).
			car.CurMainFuel = 10.5f;
			Assert.True(Until(() => car.CurMainFuel < 10f, 5));
			Host.Frame();
			Assert.True(warning.gameObject.activeSelf);
			Assert.True(Until(() => !car.drive, 30));
			Assert.True(car.IsFuelEmpty);
			Assert.Equal(0f, car.curSpeed);
			Assert.True(warning == null);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheRunsRecordCountsTheDistanceAndTheScoreThatTheHudShows()
		{
			StartTheRace();
			GoRace();
			Until(() => false, 2);
			GameRecord record = Singleton<GameRecord>.Inst;
			Assert.True(record.distance > 10);
			Assert.True(record.score > 0);
			// Paused, the score holds still while the counter reaches it.
			Click(IngameUIRoot.Inst.GetComponentInChildren<PauseButton>().gameObject);
			Until(() => false, 1.5f);
			Assert.Equal(record.score.ToString("N0"), IngameUIRoot.Inst.GetComponentInChildren<Score>().GetComponent<UILabel>().text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TrafficDrivesAheadAndACrashIntoItCostsSpeedAndCountsInTheRecord()
		{
			StartTheRace();
			GoRace();
			// Traffic is deployed on the cells ahead once the race has run a few seconds.
			Traffic car = null;
			Assert.True(Until(() => (car = Object.FindObjectsOfType<Traffic>().FirstOrDefault(t => t.transform.parent != TrafficManager.Inst.transform)) != null, 30));
			Assert.Equal(LayerMask.NameToLayer("Traffic"), car.gameObject.layer);

			// The car drifts into the player's lane just ahead: the bodies meet, PlayerCollision follows.
			Until(() => false, 1);
			float speed = PlayerStock.Inst.curSpeed;
			Transform player = PlayerStock.Inst.transform;
			car.transform.position = player.position + player.forward * 2f;
			Assert.True(Until(() => Singleton<GameRecord>.Inst.crashcnt > 0, 2));
			Assert.True(PlayerStock.Inst.curSpeed < speed);
			Assert.Empty(Host.Exceptions);
		}
	}
}
