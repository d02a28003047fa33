/*
 * Drives the achievement panel, a main mission's reward claim, server mission-progress pushes and
 * the attendance book through the lobby UI against the test server. One helper pushes an
 * attendance streak while the client is syncing its initial data, so the book opens after the
 * notices close. Another seeds main and daily missions on the account before the launcher step, so
 * they arrive with the login. Widgets reads a panel's visible mission widgets in ID order, so the
 * assertions can rely on a fixed order. Each test checks the client's bags and the server account
 * together.
 */
using System;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;
using FSM = RALNEZO.FSM;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 47-50: the achievement panel's daily and main missions, a main mission's reward, mission progress pushes,
	// the daily attendance book.
	public class MissionTests : GameTest
	{
		// Up to the initial sync, where the attendance streak is pushed, then until the lobby is up.
		Servers.Account ReachTheLobbyWithAStreakOf(long days)
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			MoveOnAsLauncherWould();
			// Waits for the initial-sync state so that the streak push lands during the sync,
			// before the lobby decides whether to show the book.
			Assert.True(Until(() => IFSM.current == FSM.SendUserInfoPacket.Inst));
			Servers.GameHandlers.Reward(server, a, Servers.GameHandlers.AttendenceChainEvent, "GM", "{\"mito\":100}", days);
			Assert.True(Until(() => IFSM.current == FSM.IdleState.Inst && LobbyUIRoot.Inst != null
				&& LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && Settled(), 20));
			return a;
		}

		[Fact]
		public void TheAttendanceBookStampsTheDaysOfTheStreakOnceTheNoticesAreClosed()
		{
			// A streak of 5 should stamp days 1 to 4 and animate day 5.
			ReachTheLobbyWithAStreakOf(5);

			Assert.True(Until(() => AttendUIManager.Inst != null && Settled()));
			Assert.True(NoticeUIManager.isClosed);
			// The view's day stamps: days 1 to 4 stamped, day 5 stamping now, days 6 and 7 not yet.
			Checker[] days = AttendUIManager.Inst.GetComponentsInChildren<Checker>().OrderBy(d => d.name).ToArray();
			// Day 5 is skipped because its stamp is still animating. The six values are days 1 to
			// 4 and days 6 and 7.
			Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0f, 0f }, days.Take(4).Concat(days.Skip(5)).Select(d => d.GetComponent<UISprite>().alpha));
			Assert.Equal(new[] { false, false, false, false, true, false, false }, days.Select(d => d.GetComponent<TweenScale>().enabled));
			// The streak's gift beside the friend's.
			Assert.Equal(2, Bag.Message.Inst.Count);

			Click(AttendUIManager.Inst.yesButton);
			Assert.True(Until(() => AttendUIManager.Inst == null));
			// Confirming the book marks the streak as rewarded.
			Assert.True(MyAccount.Inst.AttendBook.IsAttendStreakRewarded);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void DisableAttendenceKeepsTheAttendanceBookShut()
		{
			StartUpToTheRefusal();
			// Set before the account and the launcher step, so the flag is in place when the lobby
			// starts.
			BinaryProperty.debugVars["DisableAttendence"] = "";
			Veteran();
			MoveOnAsLauncherWould();
			Assert.True(Until(() => IFSM.current == FSM.IdleState.Inst && LobbyUIRoot.Inst != null
				&& LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1 && Settled(), 20));
			// Extra frames give the book a chance to appear if the flag were ignored.
			Host.Frames(30);

			Assert.Null(AttendUIManager.Inst);
			// With the book disabled, the streak still counts as rewarded.
			Assert.True(MyAccount.Inst.AttendBook.IsAttendStreakRewarded);
			Assert.Empty(Host.Exceptions);
		}

		// A returning account with two main missions (one done, its reward taken or not) and two daily ones.
		Servers.Account EnterTheLobbyWithMissions(long rewarded = 0)
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			// Milliseconds divided by 86400000 give a day index, and endtime is the start of the
			// next day. For example, a time of 90000000 gives day 1 and an endtime of 172800000.
			long day = Servers.GameState.NowMs() / 86400000;
			// If rewarded is 0, this done mission's reward can still be claimed; 1 marks it as
			// taken.
			a.mainMissions.Add(new Servers.MissionRec { missionid = "mis_startgame", curvalue = 1, endvalue = 1, rewarded = rewarded });
			a.mainMissions.Add(new Servers.MissionRec { missionid = "mis_getcar", curvalue = 1, endvalue = 2 });
			a.dailyMissions.Add(new Servers.MissionRec { missionid = "mis_daily_login", curvalue = 1, endvalue = 1, dayid = day, endtime = (day + 1) * 86400000 });
			a.dailyMissions.Add(new Servers.MissionRec { missionid = "mis_daily_stagetry", curvalue = 1, endvalue = 3, dayid = day, endtime = (day + 1) * 86400000 });
			MoveOnAsLauncherWould();
			EnterTheLobby();
			return a;
		}

		static MissionWidget[] Widgets<T>() where T : Component
		{
			// Passing true finds the panel while it is inactive; passing false then takes only the
			// shown widgets. Ordering by ID puts mis_getcar before mis_startgame, and the daily
			// login before the stage-try mission.
			return LobbyUIRoot.Inst.GetComponentsInChildren<T>(true).Single().GetComponentsInChildren<MissionWidget>(false).OrderBy(w => w.curMission.stock.ID).ToArray();
		}

		[Fact]
		public void TheAchievementPanelShowsTheDailyMissionsAndOnItsTabTheMainMissions()
		{
			EnterTheLobbyWithMissions();
			// Split gives one more piece than there are occurrences, so comparing the counts
			// before and after shows how many requests were sent.
			int sent = Logged().Split("Send - [RALNEZO.ListDailyMissionReq]").Length;

			ClickLobbyButton(Define.LobbyAction.AchieveOpen);
			Assert.True(Until(Settled));
			AchieveUIManager achieve = LobbyUIRoot.Inst.GetComponentInChildren<AchieveUIManager>();
			// The daily tab is selected when the panel opens.
			Assert.True(achieve.daily.value);
			// Each show asks for the daily list again.
			Assert.Equal(sent + 1, Logged().Split("Send - [RALNEZO.ListDailyMissionReq]").Length);
			MissionWidget[] daily = Widgets<DailyMissionPanel>();
			Assert.Equal(new[] { "Daily login", "Race 3 times" }, daily.Select(w => w.missionName.text));
			Assert.Equal(new[] { "1/1", "1/3" }, daily.Select(w => w.progressLabel.text));
			// The done daily mission shows its clear mark and no reward button.
			Assert.True(daily[0].clearMark.gameObject.activeSelf);
			Assert.False(daily[0].rewardButton.gameObject.activeSelf);
			Assert.Equal("x200", daily[0].icons[0].rewardText.text);

			Click(achieve.GetComponentInChildren<AchieveToggleButton>().mainMission.gameObject);
			Assert.False(Widgets<DailyMissionPanel>().Any());
			MissionWidget[] main = Widgets<MainMissionPanel>();
			Assert.Equal(new[] { "mis_getcar", "mis_startgame" }, main.Select(w => w.curMission.stock.ID));
			Assert.Equal(new[] { "1/2", "1/1" }, main.Select(w => w.progressLabel.text));
			// Only the done main mission with its reward unclaimed gets a working reward button.
			Assert.Equal(new[] { false, true }, main.Select(w => w.rewardButton.GetComponent<Collider>().enabled));
			Assert.Equal("x100", main[1].icons[0].rewardText.text);
			Assert.Equal("02BigIcon_Mito", main[1].icons[0].rewardIcon.spriteName);
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		static GameObject AchieveBadge()
		{
			return Object.FindObjectsOfType<BubblePopup>().Single(b => b.action == Define.LobbyAction.AchieveUpdate).bubbleNew.gameObject;
		}

		[Fact]
		public void ClaimingADoneMainMissionAsksFirstHidesTheButtonAndAddsTheReward()
		{
			Servers.Account a = EnterTheLobbyWithMissions();
			// The reward table is set on the server, which applies it when the claim arrives.
			server.State.MissionRewards["mis_startgame"] = new Servers.MissionReward { mito = 100 };
			ClickLobbyButton(Define.LobbyAction.AchieveOpen);
			Assert.True(Until(Settled));
			Click(LobbyUIRoot.Inst.GetComponentInChildren<AchieveToggleButton>().mainMission.gameObject);
			MissionWidget done = Widgets<MainMissionPanel>().Single(w => w.curMission.stock.ID == "mis_startgame");

			Click(done.rewardButton.gameObject);
			MessageBox box = Boxes().Single();
			Assert.Equal("Will you get this reward?", box.message.text);
			Click(box.yesButton);
			// Hidden with the request, before the reply.
			Assert.True(Until(() => !done.rewardButton.gameObject.activeSelf));
			// Until the reply arrives, the mito is still 1234.
			Assert.Equal(1234, MyAccount.Inst.stock.mito);

			Assert.True(Until(() => MyAccount.Inst.stock.mito == 1234 + 100 && Settled()));
			// The server marks the mission rewarded and adds 100 to the account's gold.
			Assert.Equal(1, a.mainMissions[0].rewarded);
			Assert.Equal(1234 + 100, a.gold);
			Assert.True(Bag.Mission.Inst.Get("mis_startgame").stock.isGetReward);
			Assert.False(done.rewardButton.gameObject.activeSelf);
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void MissionProgressPushesMoveTheMissionsOnRefreshTheMailboxAndShowTheAchievementBadge()
		{
			// The done mission's reward is already taken, so nothing is waiting to be claimed and
			// the badge is off.
			Servers.Account a = EnterTheLobbyWithMissions(1);
			Assert.False(AchieveBadge().GetComponent<UISprite>().enabled);

			// A daily mission moves on; its reward waits in the mailbox.
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "GM", msgtype = 1, itemparam = "{\"mito\":50}" });
			Servers.GameHandlers.MissionProgress(server, a, "mis_daily_stagetry", 2);
			Assert.True(Until(() => Bag.Message.Inst.Count == 2 && Settled()));
			Assert.Equal(2, Bag.Mission.Inst.Get("mis_daily_stagetry").stock.curValue);
			// At 2 of 3, the daily mission is not done, so the badge stays off.
			Assert.False(AchieveBadge().GetComponent<UISprite>().enabled);

			// A main mission is done: the badge shows.
			Servers.GameHandlers.MissionProgress(server, a, "mis_getcar", 2);
			Assert.True(Until(() => Bag.Mission.Inst.Get("mis_getcar").stock.isClear && Settled()));
			Assert.True(AchieveBadge().GetComponent<UISprite>().enabled);
			Assert.Equal(2, a.mainMissions[1].curvalue);
			ClickLobbyButton(Define.LobbyAction.AchieveOpen);
			Assert.True(Until(Settled));
			Click(LobbyUIRoot.Inst.GetComponentInChildren<AchieveToggleButton>().mainMission.gameObject);
			Assert.Equal("2/2", Widgets<MainMissionPanel>().Single(w => w.curMission.stock.ID == "mis_getcar").progressLabel.text);
			Assert.Empty(Host.Exceptions);
		}
	}
}
