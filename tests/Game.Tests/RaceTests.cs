using System;
using System.Linq;
using RALNEZO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 54, 55, 61, 62, 64, 65, 66: the race from a stage started as in job 52 (Seoul - Easy, no helper, no
	// items), its story tapped through, to its results and back to the lobby.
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
			// The weather preset Clear (Table/Local/Weather_Clear), its track material on the road prototypes.
			Assert.Equal("Clear", WeatherControl.Inst.currentWeather.name);
			// Once the story is tapped through, buildings of the stage's group (bg_city) placed along the cell, a few
			// each frame.
			TapThroughTheStory();
			Assert.True(Until(() => first.buildings != null && first.buildings.Count > 0, 5));
			Assert.StartsWith("bld_city", first.buildingHolder.GetChild(0).name);
			Assert.Empty(Host.Exceptions);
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
			TapThroughTheStory();
			// The car drives by itself.
			Until(() => false, 1);
			Assert.True(PlayerStock.Inst.curSpeed > 0f);
			Vector3 start = PlayerStock.Inst.transform.position;

			Touch(200f, TouchPhase.Began);
			Host.Frame();
			Touch(200f, TouchPhase.Stationary);
			Host.Frame();
			Assert.Equal(Define.UserInput.LeftTurn, PlayerStock.Inst.SteerInput);
			float shift = PlayerStock.Inst.posInfo.shiftDist;
			Assert.True(Until(() => PlayerStock.Inst.posInfo.shiftDist < shift - 0.5f, 3), $"{shift} -> {PlayerStock.Inst.posInfo.shiftDist}");
			Touch(1100f, TouchPhase.Began);
			Host.Frame();
			Touch(1100f, TouchPhase.Stationary);
			Host.Frame();
			Assert.Equal(Define.UserInput.RightTurn, PlayerStock.Inst.SteerInput);
			Input.SetTouches();
			Until(() => false, 1);
			Assert.True(Vector3.Distance(start, PlayerStock.Inst.transform.position) > 10f);
			// Through the next cell's entrance gate (the car's pivot, PivotController), that cell is the car's.
			Assert.True(Until(() => PlayerStock.Inst.cell.index > 1, 5));
			// Through the first turns the guard rails beside the car (their layer, GuardRail) keep it on the road: it
			// passes cell 10 and is never farther from the centre line than the road's half width.
			float farthest = 0f;
			Assert.True(Until(() => (farthest = Mathf.Max(farthest, Mathf.Abs(PlayerStock.Inst.posInfo.shiftDist))) >= 0f
				&& PlayerStock.Inst.cell.index > 10, 60));
			Assert.InRange(farthest, 0f, MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth);
			// The chase camera keeps close behind the car.
			Assert.InRange(Vector3.Distance(Camera.main.transform.position, PlayerStock.Inst.transform.position), 1f, 30f);
			Assert.True(IngameUIRoot.Inst.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PauseStopsTheRaceResumeGoesOnAndAbortLosesTheRunAndGoesBackToTheLobby()
		{
			Servers.Account a = StartTheRace();
			TapThroughTheStory();
			Until(() => false, 0.5f);
			PauseMenu menu = Object.FindObjectsOfTypeAll(typeof(PauseMenu)).Cast<PauseMenu>().Single(m => m != null);
			AudioSource engine = PlayerStock.Inst.GetComponent<AudioSource>();
			Assert.True(engine.isPlaying);

			// Pause: the menu, time stopped, the engine's sound paused (SoundManager); Resume: on again.
			Click(IngameUIRoot.Inst.GetComponentInChildren<PauseButton>().gameObject);
			Assert.True(menu.gameObject.activeSelf);
			Assert.True(Pause.Inst.IsPause);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(engine.isPlaying);
			Vector3 at = PlayerStock.Inst.transform.position;
			Until(() => false, 0.3f);
			Assert.Equal(at, PlayerStock.Inst.transform.position);
			Click(menu.transform.Find("Resume").gameObject);
			Assert.False(menu.gameObject.activeSelf);
			Assert.False(Pause.Inst.IsPause);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(engine.isPlaying);

			// The system's pause (the app sent to the background) pauses by itself.
			IngameUIRoot.Inst.SendMessage("OnApplicationPause", true);
			Assert.True(Pause.Inst.IsPause);
			Assert.True(menu.gameObject.activeSelf);
			Assert.False(engine.isPlaying);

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
		public void AnEmptyTankEndsTheRaceWhichSendsTheRunShowsTheBoardsInOrderAndCloseGoesBackToTheLobby()
		{
			Servers.Account a = StartTheRace();
			// The server's boxes for this run: an item and a car.
			a.boxRewards.Add(new Servers.BoxRec { type = "item", id = "I_play_magnet" });
			a.boxRewards.Add(new Servers.BoxRec { type = "car", id = "car_sedan01", level = 2 });
			TapThroughTheStory();
			// Past the stage's quest, 1,000 m, the tank nearly dry: it runs dry, the car slows to a stop (GameOver) and the
			// race ends.
			PlayerStock car = PlayerStock.Inst;
			GameRecord record = Singleton<GameRecord>.Inst;
			Assert.True(Until(() => record.distance > 1000, 60));
			NearlyEmptyTheTank();
			UIFuelWarningScreen warning = Object.FindObjectsOfTypeAll(typeof(UIFuelWarningScreen)).Cast<UIFuelWarningScreen>().Single(w => w != null);
			Assert.True(Until(() => !car.drive, 20));
			Assert.True(car.IsFuelEmpty);
			Assert.Equal(0f, car.curSpeed);
			Assert.True(warning == null);
			GameResultPanel result = GameResultPanel.Inst;
			RewardBoard reward = result.reward.GetComponent<RewardBoard>();
			// The boards count up the run; the player taps the screen past the score board's counters (one that has
			// nothing to count, as the mito of a run that met no coin, waits for that tap).
			UILabel total = result.score.transform.Find("TotalScore/Value").GetComponent<UILabel>();
			UILabel mito = result.score.transform.Find("Mito/Value").GetComponent<UILabel>();
			Assert.True(Until(() => total.text == record.score.Thousand() && mito.gameObject.activeInHierarchy, 20));
			Click(result.transform.Find("Screen").gameObject);
			Assert.True(Until(() => reward.itemName.text == "Magnet", 20));

			// EndStageReq -> EndStageRes: the stage cleared (its quest done), the mito and experience paid.
			Assert.Equal(2, a.stages.Single(st => st.id == "seoul_easy").state);
			Assert.Equal(1234 + record.mito, a.gold);
			Assert.Equal(599 + record.score / 100, a.characters[0].exp);
			Assert.Equal(1234 + record.mito, RALNEZO.Content.Instance.MyAccount.Inst.stock.mito);
			Assert.Equal(Define.StageState.Cleared, RALNEZO.Content.Helper.StageHelper.State(Pref.Inst.IStageInst));
			// The best score and distance kept on the device (Utility.SaveStageRecord).
			RALNEZO.Content.Flyweight.IStage fly = RALNEZO.Content.Helper.StageHelper.IFlyweight(Pref.Inst.IStageInst);
			Assert.Equal(record.score, Utility.LoadStageRecord(fly, true));
			Assert.Equal(record.distance, Utility.LoadStageRecord(fly, false));
			// Level 3 to 4. The boxes' item and car, fetched again (UserItemReq, ListCarReq), are in the bags.
			Assert.Equal(4, RALNEZO.Content.Instance.MyAccount.Inst.character.stock.level);
			Assert.True(Until(() => RALNEZO.Content.Instance.Bag.Item.Inst.Get(a.items.Last().gid) != null
				&& RALNEZO.Content.Instance.Bag.Vehicle.Inst.Get(a.cars.Last().gid) != null, 5));
			Assert.Equal("I_play_magnet", a.items.Last().id);
			Assert.Equal(2, RALNEZO.Content.Instance.Bag.Vehicle.Inst.Get(a.cars.Last().gid).stock.level);
			// The boards in order: the mission (succeeded), the score, the level-up (the new level), the first box's
			// reward, its cover still on.
			Assert.True(result.mission.finished && result.score.finished && result.levelup.finished);
			Assert.True(result.mission.GetComponent<MissionBoard>().succeed.activeSelf);
			Assert.Equal("4", result.levelup.GetComponent<LevelupBoard>().label.text);
			Assert.True(reward.gameObject.activeSelf && reward.itemRoot.activeSelf && reward.cover.activeSelf);
			Assert.False(result.closeButton.activeSelf);
			Assert.True(Pause.Inst.IsPause);

			// A tap on the cover opens the box; then Close.
			Click(reward.cover);
			Assert.False(reward.cover.activeSelf);
			Assert.True(Until(() => result.closeButton.activeSelf, 5));
			Click(result.closeButton);
			Assert.True(Until(() => LobbyUIRoot.Inst != null && LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && !LoadingCon.isBusy, 20));
			Assert.Empty(Host.Exceptions);

			// The stage played again starts with no story: the car drives at once.
			Click(OpenSeoulsFirstStage().startButton);
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.drive, 20));
			Host.Frames(30);
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.True(PlayerStock.Inst.curSpeed > 0f);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FuelBurnsEachSecondWarnsWhenLowAndRefillsAtTheCheckpoint()
		{
			StartTheRace();
			TapThroughTheStory();
			PlayerStock car = PlayerStock.Inst;
			UIFuelWarningScreen warning = Object.FindObjectsOfTypeAll(typeof(UIFuelWarningScreen)).Cast<UIFuelWarningScreen>().Single(w => w != null);
			Assert.InRange(car.CurMainFuel, 49.9f, 50f);
			float t0 = Time.time;
			Until(() => Time.time - t0 >= 2f);
			Assert.InRange(car.CurMainFuel, 47.5f, 48.5f);
			Assert.False(warning.gameObject.activeSelf);
			// A sub-tank (an item's extra fuel, QualityFuel or EmergencyFuel) burns first; the main tank waits.
			car.MaxSubFuel = car.CurSubFuel = 1f;
			float main = car.CurMainFuel;
			t0 = Time.time;
			Until(() => Time.time - t0 >= 0.5f);
			Assert.InRange(car.CurSubFuel, 0.4f, 0.6f);
			Assert.Equal(main, car.CurMainFuel);
			Assert.True(Until(() => car.CurMainFuel < main, 2));
			Assert.Equal(0f, car.CurSubFuel);

			// Near the checkpoint (the stage's 1,000 m) the tank is nearly empty (set so, not run, to keep the test
			// short): under a fifth of it the warning shows.
			Assert.True(Until(() => car.TotalMoved > 900, 60));
			car.CurMainFuel = 10.5f;
			Assert.True(Until(() => car.CurMainFuel < 10f, 5));
			Host.Frame();
			Assert.True(warning.gameObject.activeSelf);
			// Driven past the checkpoint, the tank gets Seoul - Easy's 20 to 30 seconds, less 1 for each checkpoint
			// passed before (none), and the next one is 1,000 m on; the warning goes.
			float before = 0f;
			Assert.True(Until(() =>
			{
				if (car.nextCheckPontIndex == 2)
					return true;
				before = car.CurMainFuel;
				return false;
			}, 10));
			Assert.InRange(car.CurMainFuel - before, 19f, 30f);
			Assert.InRange(car.nextCheckPontPos, 2000.0, 2010.0);
			Host.Frame();
			Assert.False(warning.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheRunsRecordCountsTheDistanceAndTheScoreThatTheHudShows()
		{
			StartTheRace();
			TapThroughTheStory();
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
			TapThroughTheStory();
			// The player's car marks a danger zone around its body (DangerousArea), wider than the body and following it.
			DangerousArea danger = Object.FindObjectsOfType<DangerousArea>().Single();
			Transform body = PlayerStock.Inst.transform.Find("Geometry/Body").GetChild(0);
			Assert.Same(body, danger.owner);
			Assert.Equal(LayerMask.NameToLayer("DangerousArea"), danger.gameObject.layer);
			Assert.True(danger.GetComponent<BoxCollider>().isTrigger);
			Assert.Equal(new Vector3(6f, 1.5f, 8.4f), danger.GetComponent<BoxCollider>().size);

			// Traffic is deployed on the cells ahead once the race has run a few seconds, at the traffic's top speed
			// (TrafficStock), and dodges: a car that the player (or another car) would hit slides half a lane aside (Reactor).
			Traffic car = null;
			Assert.True(Until(() => (car = Object.FindObjectsOfType<Traffic>().FirstOrDefault(t => t.transform.parent != TrafficManager.Inst.transform)) != null, 30));
			Assert.Equal(LayerMask.NameToLayer("Traffic"), car.gameObject.layer);
			TrafficStock stock = car.GetComponent<TrafficStock>();
			Assert.Equal(Utility.KMH2MSec(60f), stock.curSpeed, 3);
			Assert.False(stock.dead);
			Assert.True(Until(() => Object.FindObjectsOfType<Reactor>().Any(r => r.enabled && r.shiftDist != 0f), 30));
			Assert.Equal(danger.transform.position, body.position);

			// The car drifts into the player's lane just ahead: the bodies meet, PlayerCollision follows.
			Assert.True(Until(() => (car = TrafficOnThePlayersCell()) != null, 10));
			stock = car.GetComponent<TrafficStock>();
			float speed = PlayerStock.Inst.curSpeed;
			Transform player = PlayerStock.Inst.transform;
			car.transform.position = player.position + player.forward * 2f;
			Assert.True(Until(() => Singleton<GameRecord>.Inst.crashcnt > 0, 2));
			Assert.True(PlayerStock.Inst.curSpeed < speed);
			// The hit car crashes (VehicleCrash): it stops dodging, slides and spins away, and within 5 s is back in the pool.
			Assert.True(stock.dead);
			Assert.True(car.GetComponent<VehicleCrash>().enabled);
			Assert.False(car.GetComponent<Reactor>().enabled);
			Quaternion turned = car.transform.rotation;
			Host.Frame();
			Assert.NotEqual(turned, car.transform.rotation);
			Assert.True(Until(() => car.transform.parent == TrafficManager.Inst.transform, 6));
			Assert.False(car.gameObject.activeSelf);
			// Its crash is over: removed, or switched off where the manager withdrew the car (a cell passed) first.
			VehicleCrash crash = car.GetComponent<VehicleCrash>();
			Assert.True(crash == null || !crash.enabled);
			Assert.Empty(Host.Exceptions);
		}
	}
}
