using System;
using System.Collections.Generic;
using System.Linq;
using RALNEZO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 56-60 and 63: what the player meets in a race started from the lobby (Seoul - Easy): drifts, boosters, the
	// usable items and abilities, coins and item boxes, the HUV chase and the race buddy.
	public class RacePlayTests : GameTest
	{
		// From the lobby: the Stage button, Seoul, its first stage; the helper (one of the other players, driving Martin in
		// a car) and the usable items (their slots on the equipment page, 1 to 4) picked; Start; until the race is ready
		// and its engine has started (IngameUIRoot), under the stage's story.
		Servers.Account StartARace(string helper, params int[] items)
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			OtherPlayers("Helper", "Rival");
			Servers.Account buddy = server.State.ByNickname("Helper");
			buddy.cars.Add(new Servers.CarRec { gid = server.State.NewGid(), id = "car_hatch01", level = 1 });
			buddy.curcar = buddy.cars[0].gid;
			buddy.curcharacter = buddy.characters[0].id = "ch_martin";
			MoveOnAsLauncherWould();
			EnterTheLobby();
			var equipment = OpenSeoulsFirstStage();
			if (helper != null)
				Click(equipment.grid.GetComponentsInChildren<HelperNode>().Single(n => n.nameLB.text == helper).gameObject);
			foreach (int i in items)
				Click(new[] { equipment.usableItem1, equipment.usableItem2, equipment.usableItem3, equipment.usableItem4 }[i - 1].gameObject);
			Click(equipment.startButton);
			Assert.True(Until(() => PlayerStock.Inst != null && PlayerStock.Inst.drive, 20));
			return a;
		}

		// The events of the given types the game raises from now on, in order.
		sealed class Heard : EventManager.IHandler
		{
			public readonly List<EventManager.IEvent> events = new List<EventManager.IEvent>();
			public readonly List<string> names = new List<string>();

			public Heard(params Type[] types)
			{
				foreach (Type t in types)
					Singleton<EventManager>.Inst.Register(t, this);
			}

			public void OnEvent(EventManager.IEvent e)
			{
				if (e is PlayerCollision c)
				{
					if (c.col.layer == LayerMask.NameToLayer("DriftNoticeZone") && c.colState == Define.ColState.Enter)
						names.Add("Gate." + c.col.name);
					else if (c.collision && c.colState == Define.ColState.Enter)
						names.Add("Crash." + LayerMask.LayerToName(c.col.layer));
					return;
				}
				names.Add(e.GetType().Name + (e is BoostStart s ? "." + s.type : e is BoostWarmUp w ? "." + w.type : e is DriftInput d ? "." + d.input : ""));
			}
		}

		// A finger swiped sideways on one half of the screen (to the left or right of its middle), as the user's.
		static void Swipe(bool right)
		{
			float x = right ? 900f : 300f;
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(x, 360f), phase = TouchPhase.Began });
			Host.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(x + 100f, 360f), deltaPosition = new Vector2(100f, 0f), phase = TouchPhase.Moved });
			Host.Frame();
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(x + 100f, 360f), phase = TouchPhase.Ended });
			Host.Frame();
			Input.SetTouches();
		}

		// Until the next drift zone's sign shows; whether it points right.
		static bool NextSign()
		{
			UIDriftSign sign = Hud<UIDriftSign>("DriveInput/DriftSign");
			Assert.True(Until(() => sign.toLeft.activeSelf || sign.toRight.activeSelf, 60));
			return sign.toRight.activeSelf;
		}

		static T Hud<T>(string path) where T : Component
		{
			return IngameUIRoot.Inst.transform.Find("IngameUI.prefab/" + path).GetComponent<T>();
		}

		[Fact]
		public void TheRaceBuddyPickedBeforeTheStartIsCalledInAndDrivesAlongsideWithTheirFace()
		{
			StartARace("Helper");
			Servers.Account helper = server.State.ByNickname("Helper");

			// UserInfo2Req{infouserno} -> the helper's profile: their car built, waiting off the road.
			RALNEZO.Friend friend = RALNEZO.Friend.Inst;
			Assert.True(Until(() => friend.transform.Find("Geometry/Body").childCount == 1));
			Assert.Equal(helper.nickname, ((RALNEZO.Content.Instance.OtherAccount)friend.buddy).stock.nickName);
			Assert.False(friend.gameObject.activeSelf);

			// The engine has started: the call button has slid in; past the story, the player taps it.
			UICallFriend call = Hud<UICallFriend>("CallFriend");
			TapThroughTheStory();
			Host.Frames(30);
			Assert.Equal(1f, call.GetComponent<TweenTransform>().tweenFactor);
			Click(call.gameObject);
			Host.Frames(30);

			// The buddy drives beside the player; the button slides out; their face floats over their car.
			Assert.True(friend.gameObject.activeSelf);
			Assert.Equal(0f, call.GetComponent<TweenTransform>().tweenFactor);
			Assert.InRange(Vector3.Distance(friend.transform.position, PlayerStock.Inst.transform.position), 1f, 40f);
			UIIngameFriendIcon icon = Hud<UIIngameFriendIcon>("FriendIcon");
			Assert.True(icon.gameObject.activeSelf);
			Assert.Equal("ch_martin", icon.charIcon.mainTexture.name);

			// A minute later (friendLifetimeSec) the buddy drives off ahead, faster than the player, and where it reaches
			// the end of the road laid so far it is gone, its face with it (the tank kept from running dry meanwhile).
			float called = Time.time;
			Assert.True(Until(() =>
			{
				PlayerStock.Inst.CurMainFuel = 50f;
				return friend == null;
			}, 150));
			Assert.InRange(Time.time - called, Pref.Inst.interAct.friendLifetimeSec, 150f);
			Assert.True(Until(() => icon == null, 1));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheItemsTakenIntoTheRaceAreUsedAsTheEngineStarts()
		{
			// The start fuel (slot 2) and the booster charge (slot 3), bought on the equipment page; the engine has started.
			StartARace(null, 2, 3);
			UIIngameUsableItem[] slots = Object.FindObjectsOfType<UIIngameUsableItem>();
			Assert.Equal(new[] { "I_cs_boostercharge", "I_cs_startfuel" }, slots.Select(i => i.GetComponent<UISprite>().spriteName).OrderBy(n => n));

			// Each ability has run once: 30% of the booster gauge, 10 s of spare fuel; each slot rises and fades away.
			Assert.Equal(30f, PlayerStock.Inst.CurBooster);
			Assert.Equal(10f, PlayerStock.Inst.MaxSubFuel);
			Assert.All(slots, slot => Assert.NotNull(slot.GetComponent<TweenAlpha>()));
			TapThroughTheStory();
			Assert.True(Until(() => slots.All(slot => slot == null), 5));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBoosterBurnsTheGaugeAndSpeedsTheCarUpUntilItIsEmpty()
		{
			StartARace(null, 3);
			TapThroughTheStory();
			Host.Frames(30);
			Heard heard = new Heard(typeof(BoostWarmUp), typeof(BoostStart), typeof(BoostEnd));
			// The tunnel streaks before the camera (BoosterScreen): the boost's rings show only while it burns.
			Transform streaks = Object.FindObjectOfType<BoosterScreen>().transform;
			Assert.False(streaks.GetChild(0).gameObject.activeSelf || streaks.GetChild(1).gameObject.activeSelf);

			// The Booster button: the flames warm up, then burn; tapped again meanwhile, nothing more.
			GameObject button = Hud<BoosterButton>("Booster").gameObject;
			Click(button);
			Click(button);
			Assert.True(Until(() => PlayerStock.Inst.IsInBooster, 2));
			Click(button);
			Host.Frames(10);
			Assert.True(PlayerStock.Inst.AddBoostSpeed > 0f);
			Assert.InRange(PlayerStock.Inst.CurBooster, 0.01f, 29.99f);
			Assert.True(streaks.GetChild(0).gameObject.activeSelf && streaks.GetChild(1).gameObject.activeSelf);

			// The gauge of 30 burns out; the boost ends and its bonus falls away, and the rings with it. On the empty gauge
			// the button does nothing.
			Assert.True(Until(() => !PlayerStock.Inst.IsInBooster, 10));
			Assert.Equal(0f, PlayerStock.Inst.CurBooster);
			Assert.False(streaks.GetChild(0).gameObject.activeSelf);
			Click(button);
			Host.Frames(10);
			Assert.Equal(new[] { "BoostWarmUp.Manual", "BoostStart.Manual", "BoostEnd" }, heard.names);
			Assert.Empty(Host.Exceptions);
		}

		// The gauge's rules (BoosterController): a drift's charge adds to it and a crash's loss takes from it; from the
		// flames' warm-up to the boost's start it neither takes a charge, even an item's, nor loses; while a boost burns it
		// takes only an item's charge (BoosterCharge's forced one).
		[Fact]
		public void TheGaugeIsHeldFromTheWarmUpToTheStartAndTakesOnlyAnItemsChargeWhileABoostBurns()
		{
			StartARace(null);
			TapThroughTheStory();
			BoosterController booster = BoosterController.Inst;
			PlayerStock car = PlayerStock.Inst;
			InteractionPref.Booster charge = Pref.Inst.interAct.boosterCharge;
			int max = Pref.Inst.player.booster.maxBooster;
			float gauge = car.CurBooster;
			booster.Charge(charge.onNormalDrift);
			booster.Charge(50f, true);
			booster.Lose(charge.loseOnCrash);
			gauge += charge.onNormalDrift + Mathf.CeilToInt(max * 0.5f) - charge.loseOnCrash;
			Assert.Equal(gauge, car.CurBooster);

			Click(Hud<BoosterButton>("Booster").gameObject);
			booster.Charge(charge.onPerfectDrift);
			booster.Charge(30f, true);
			booster.Lose(charge.loseOnCrash);
			Assert.Equal(gauge, car.CurBooster);

			Assert.True(Until(() => car.IsInBooster, 2));
			Host.Frame();
			gauge = car.CurBooster;
			booster.Charge(charge.onPerfectDrift);
			booster.Lose(charge.loseOnCrash);
			Assert.Equal(gauge, car.CurBooster);
			booster.Charge(25f, true);
			Assert.Equal(gauge + Mathf.CeilToInt(max * 0.25f), car.CurBooster);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheTurboTakenIntoTheRaceBoostsTheCarWhenItCrashesIntoTraffic()
		{
			// The turbo (slot 1), bought on the equipment page; it waits in its slot for a crash.
			StartARace(null, 1);
			TapThroughTheStory();
			Heard heard = new Heard(typeof(PlayerAbilityExecuted), typeof(BoostStart), typeof(PlayerCollision), typeof(PlayerAbilityChanged));
			Assert.Empty(heard.names);

			// Traffic comes on the road ahead; a car drifts into the player's lane just ahead (as in RaceTests' crash) and the
			// bodies meet.
			Traffic car = null;
			Assert.True(Until(() => (car = TrafficOnThePlayersCell()) != null, 30));
			Transform player = PlayerStock.Inst.transform;
			car.transform.position = player.position + player.forward * 2f;
			Assert.True(Until(() => heard.names.Contains("BoostStart.UsableItem"), 2));

			// The crash uses the turbo (TurboOnImpact): the item booster starts at once.
			// The spent turbo leaves its slot (PlayerAbilityChanged).
			Assert.Equal(new[] { "BoostStart.UsableItem", "PlayerAbilityExecuted", "PlayerAbilityChanged", "Crash.Traffic" },
				heard.names.Where(n => !n.StartsWith("Gate") && n != "Crash.GuardRail" && n != "BoostStart.Instant"));
			Assert.True(PlayerStock.Inst.IsInBooster);
			Host.Frames(10);
			Assert.True(PlayerStock.Inst.AddBoostSpeed > 0f);
			Assert.Empty(Host.Exceptions);
		}

		// The item that the engine's first random number from the seed rolls: RandomBox's roll takes the first of the
		// stage's rb_itembox drops whose running chance reaches the engine's next random number.
		static string FirstRollFrom(int seed)
		{
			UnityEngine.Random.seed = seed;
			float roll = UnityEngine.Random.Range(0f, 100f);
			return RandomBox.boxFly.Items.First(d => roll <= d.chanceSum).targetID;
		}

		[Fact]
		public void TheSkidRushFromAnItemBoxBoostsTheCarAndACrashCostsItNothing()
		{
			StartARace(null);
			TapThroughTheStory();

			// Past 800 m, an item box ahead; it comes onto the car's line just ahead, on a frame whose count would roll
			// another item (the roll is the engine's next number, not one seeded from the frame), with the engine's next
			// roll the skid rush (I_play_skidrush, option unbeatable), and the car touches it.
			RandomBox box = null;
			Assert.True(Until(() => (box = Object.FindObjectsOfType<RandomBox>().FirstOrDefault()) != null, 60));
			while (FirstRollFrom(Time.frameCount + 1) == "I_play_skidrush")
				Host.Frame();
			int seed = 0;
			while (FirstRollFrom(seed) != "I_play_skidrush")
				++seed;
			UnityEngine.Random.seed = seed;
			Heard heard = new Heard(typeof(PlayerAbilityExecuted), typeof(BoostStart), typeof(PlayerCollision));
			Transform player = PlayerStock.Inst.transform;
			box.transform.position = player.position + player.forward * 2f;
			Host.Frame();
			Assert.False(box.gameObject.activeSelf);

			// The ability runs at once (PlayerAbilityExecuted): the SkidRush boost starts, for 15 s.
			Assert.Equal(new[] { "BoostStart.SkidRush", "PlayerAbilityExecuted" }, heard.names.Where(n => !n.StartsWith("Gate") && !n.StartsWith("Crash")));
			Assert.True(PlayerStock.Inst.IsInBooster);
			Assert.True(PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.SkidRush));
			Assert.DoesNotContain("Cannot find localizeID : I_play_skidrush", Logged());

			// While it runs, a traffic car drifting into the car's lane just ahead is hit without the crash's loss of speed.
			Traffic car = null;
			Assert.True(Until(() => (car = TrafficOnThePlayersCell()) != null, 10));
			float speed = PlayerStock.Inst.curSpeed;
			car.transform.position = player.position + player.forward * 2f;
			Assert.True(Until(() => heard.names.Contains("Crash.Traffic"), 2));
			Assert.True(PlayerStock.Inst.curSpeed > speed * 0.9f, $"{speed} -> {PlayerStock.Inst.curSpeed}");
			Assert.True(Until(() => !PlayerStock.Inst.IsInBooster, 20));
			Assert.False(PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.SkidRush));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ASwipeTheWaySignPointsInThePerfectAreaIsAPerfectDrift()
		{
			StartARace(null);
			TapThroughTheStory();
			Heard heard = new Heard(typeof(PlayerCollision), typeof(DriftInput), typeof(PerfectDrift), typeof(BoostStart));

			// Before the corner, the sign points the way; in the perfect area (past gate 1), the player swipes that way.
			bool right = NextSign();
			Assert.True(Until(() => heard.names.Contains("Gate.1"), 10));
			float gauge = PlayerStock.Inst.CurBooster;
			Swipe(right);

			// Judged perfect: the badge, the sign gone, the perfect drift's score and 20 on the booster gauge.
			Assert.Equal("DriftInput.PerfectDrift", heard.names.Single(n => n.StartsWith("DriftInput")));
			Assert.True(Hud<ShowDriftResult>("DriftResult").perfectGo.activeInHierarchy);
			UIDriftSign sign = Hud<UIDriftSign>("DriveInput/DriftSign");
			Assert.False(sign.toLeft.activeSelf || sign.toRight.activeSelf);
			Assert.Equal(1, GameRecord.Inst.driftcntperfect);
			Assert.True(GameRecord.Inst.score >= GameRecord.Point.onPerfectDrift);
			Assert.Equal(gauge + Pref.Inst.interAct.boosterCharge.onPerfectDrift, PlayerStock.Inst.CurBooster);
			// Its 800 points fly up to the counter (MovingScore).
			MovingScore flying = IngameUIRoot.Inst.GetComponentInChildren<MovingScore>();
			Assert.Contains(flying.GetComponentsInChildren<MovingWidget>(), w => w.GetComponent<UILabel>().text == "800");

			// Out of the corner: a combo of one and the instant booster; the combo runs out after 2 s without another,
			// and its best is kept.
			Assert.True(Until(() => heard.names.Contains("PerfectDrift"), 10));
			Assert.Equal(1, PlayerStock.Inst.CurComboCount);
			Assert.True(Until(() => heard.names.Contains("BoostStart.Instant"), 2));
			Assert.True(PlayerStock.Inst.IsInBooster);
			Assert.True(Until(() => PlayerStock.Inst.CurComboCount == 0, 5));
			Assert.Equal(1, GameRecord.Inst.bestComboCount);
			Assert.Empty(Host.Exceptions);
		}

		// A swipe the right way before the perfect area (past gate 0) is good, 10 on the gauge; one on the other side of
		// the screen is bad, nothing on the gauge, and the car drives on.
		[Theory]
		[InlineData("Gate.0", true, Define.UserInput.NormalDrift)]
		[InlineData("Gate.1", false, Define.UserInput.BadDrift)]
		public void ASwipeIsJudgedByWhereTheCarIsAndWhichWayTheFingerGoes(string after, bool theWaySignPoints, Define.UserInput judged)
		{
			StartARace(null);
			TapThroughTheStory();
			Heard heard = new Heard(typeof(PlayerCollision), typeof(DriftInput));

			bool right = NextSign();
			Assert.True(Until(() => heard.names.Contains(after), 10));
			float gauge = PlayerStock.Inst.CurBooster;
			Swipe(theWaySignPoints ? right : !right);

			Assert.Equal(new[] { "DriftInput." + judged }, heard.names.Where(n => n.StartsWith("DriftInput")));
			bool good = judged == Define.UserInput.NormalDrift;
			Assert.Equal(good ? 1 : 0, GameRecord.Inst.driftcntgood);
			Assert.Equal(good ? 0 : 1, GameRecord.Inst.driftcntbad);
			Assert.Equal(gauge + (good ? Pref.Inst.interAct.boosterCharge.onNormalDrift : 0), PlayerStock.Inst.CurBooster);
			Host.Frames(60);
			Assert.True(PlayerStock.Inst.drive && PlayerStock.Inst.curSpeed > 0f);
			Assert.Empty(Host.Exceptions);
		}

		// A finger held on the left or right half of the screen (or none), as the user steers: toward the given
		// distance from the centre line, the car's heading eased back to the road's as it gets there.
		static void SteerToward(float shift, ref int held)
		{
			PlayerStock car = PlayerStock.Inst;
			float heading = Mathf.DeltaAngle(car.cell.transform.eulerAngles.y, car.transform.eulerAngles.y);
			float wanted = Mathf.Clamp((shift - car.posInfo.shiftDist) * 2f, -20f, 20f);
			int side = heading < wanted - 2f ? 1 : heading > wanted + 2f ? -1 : 0;
			if (side == 0)
				Input.SetTouches();
			else
				Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(side > 0 ? 1100f : 200f, 360f), phase = side == held ? TouchPhase.Stationary : TouchPhase.Began });
			held = side;
		}

		[Fact]
		public void TheCarSteeredIntoTheCoinsAheadCollectsThemAsMitoAndAnItemBoxComesAhead()
		{
			StartARace(null);
			TapThroughTheStory();
			Heard heard = new Heard(typeof(PlayerTouchCoinBox));

			// Past 300 m (RandomBoxManager), a row of coins on one lane, 80 m ahead; the player steers into that lane.
			CoinBox coin = null;
			Assert.True(Until(() => (coin = Object.FindObjectsOfType<CoinBox>().FirstOrDefault()) != null, 30));
			float lane = PlayerStock.Inst.cell.DistanceFromCenterLine(coin.transform.position);
			int held = 0;
			Assert.True(Until(() =>
			{
				SteerToward(lane, ref held);
				return GameRecord.Inst.mito >= 3;
			}, 30));
			Input.SetTouches();

			// Each coin touched (PlayerTouchCoinBox) is one mito in the run's record.
			Assert.Equal(GameRecord.Inst.mito, heard.names.Count(n => n == "PlayerTouchCoinBox"));

			// Past 800 m, an item box comes on the road 80 m ahead of the car, on its line (where the car drifts through a
			// corner, that line is the drift's and may be out of the car's reach: TheSkidRush… has the car touch a box).
			RandomBox box = null;
			Assert.True(Until(() => (box = Object.FindObjectsOfType<RandomBox>().FirstOrDefault()) != null, 60));
			Assert.InRange(GameRecord.Inst.distance, 800, 820);
			Assert.InRange(Vector3.Distance(box.transform.position, PlayerStock.Inst.transform.position), 20f, 80.5f);
			Assert.True(box.cellIndex >= PlayerStock.Inst.cell.index);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnHUVIsAnnouncedByTheWarningBannerForItsApproachingTimeComesOnTheRoadAheadAndARamKillsIt()
		{
			// A road without traffic (DebugPref.enableTraffic, the developers' switch), so the chase alone is timed.
			Servers.Account a = StartARace(null);
			Pref.Inst.debug.enableTraffic = false;
			TapThroughTheStory();
			Heard heard = new Heard(typeof(HUVApproaching));
			UIHUVEvent banners = Hud<UIHUVEvent>("HUVEvent");
			Assert.False(banners.huvWarning.activeSelf);

			// Half a minute in (HUVManager, with the stage's HUVGroupPool), the warning banner, for approachingTime.
			Assert.True(Until(() => heard.names.Contains("HUVApproaching"), 60));
			Assert.True(banners.huvWarning.activeSelf);
			Assert.False(banners.chaseSuccess.activeSelf || banners.chaseFailed.activeSelf);
			float shown = Time.time;
			Assert.True(Until(() => !banners.huvWarning.activeSelf, 10));
			Assert.Equal(Pref.Inst.huv.approachingTime, Time.time - shown, 0.5f);

			// Then it comes (NPCVehicleSpawned), on the road ahead of the car (spawnDistance), on the HUV layer.
			HUV huv = null;
			Assert.True(Until(() => (huv = Object.FindObjectsOfType<HUV>().FirstOrDefault(h => h.stock.cell != null)) != null, 5));
			Assert.Equal(LayerMask.NameToLayer("HUV"), huv.gameObject.layer);
			Assert.True(huv.stock.cell.index >= PlayerStock.Inst.cell.index);
			Assert.InRange(Mathf.Abs(huv.stock.cell.DistanceFromCenterLine(huv.transform.position)), 0f, Pref.Inst.track.buildtime.trackHalfWidth);
			Assert.Equal(1, GameRecord.Inst.huvSpawned);

			// The chase: the player steers into its lane and rams it until it is destroyed (HUVDestroyed): the success
			// banner, a kill in the run's record.
			heard = new Heard(typeof(HUVDestroyed), typeof(HUVHitpointChanged));
			int held = 0;
			Assert.True(Until(() =>
			{
				SteerToward(PlayerStock.Inst.cell.DistanceFromCenterLine(huv.transform.position), ref held);
				return heard.names.Contains("HUVDestroyed");
			}, 60), $"HUV active {huv.gameObject.activeInHierarchy}, fled {huv.stock.flee}, {Vector3.Distance(huv.transform.position, PlayerStock.Inst.transform.position)} m away; heard {string.Join(",", heard.names)}");
			Input.SetTouches();
			Assert.Contains("HUVHitpointChanged", heard.names);
			Assert.True(banners.chaseSuccess.activeSelf);
			Assert.Equal(1, GameRecord.Inst.huvkillcnt);

			// The race's end, the tank run dry: EndStageReq carries the kills (this one, and any HUV met since), which the
			// server adds to the player's HUV-kill ranking.
			NearlyEmptyTheTank();
			Assert.True(Until(() => a.rankhuvkill > 0, 20));
			Assert.Equal(GameRecord.Inst.huvkillcnt, a.rankhuvkill);
			Assert.Empty(Host.Exceptions);
		}
	}
}
