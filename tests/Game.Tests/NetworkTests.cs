using System;
using System.Collections.Generic;
using System.Linq;
using com.unalis.gameportal.unitysdk;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;
using FSM = RALNEZO.FSM;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 4-10: sign-in, connect, login, nickname, the lobby's initial data, a dropped connection, errors, log-out
	// and quit; and the rules they rest on: one request in flight, the reply matched by context, the -18 resend, a
	// response time-out.
	public class NetworkTests : GameTest
	{
		public NetworkTests()
		{
			server = new Servers.GameServer(0);
			server.Start();
		}

		[Fact]
		public void ANewAccountSignsInConnectsAndRegistersANicknameThatPassesTheChecks()
		{
			server.State.Create().nickname = "Taken";
			StartUpToTheRefusal();
			MoveOnAsLauncherWould();
			// The player types once the Login scene has loaded.
			Assert.True(Until(() => IFSM.current == FSM.UCB.WaitNickname.Inst && !LoadingCon.isBusy, 20));

			// Signed in with the session the Android side gave; the server made a new account, whose userid is saved.
			Servers.Account account = server.State.ByUcb(FSM.UCB.GetUCBSession.ucbSession);
			Assert.Equal("", account.nickname);
			Assert.True(Zenbeto.Network.Manager.INST.isLoggedIn);
			Assert.Equal(account.sessionid, Zenbeto.Network.Manager.INST.sessionID);
			Assert.Equal(account.userid, PlayerPrefs.GetString("userid"));
			LoginManager login = Object.FindObjectOfType<LoginManager>();
			Assert.True(login.gameObject.activeInHierarchy);

			// The client's checks (16 bytes, the NickFilter words, special characters), then the server's.
			Assert.Equal("Nickname is too long.", Refused(login, "SeventeenLetters1"));
			Assert.Equal("Cannot use \"admin\" as a nickname.", Refused(login, "TheAdmin"));
			Assert.Equal("Cannot use special characters.", Refused(login, "Racer_1"));
			Assert.Equal("Nickname is already in use : -402", Refused(login, "Taken"));
			Assert.Equal("Nickname is already in use : -402", Refused(login, ""));
			Assert.Equal("Please choice another one", login.title.text);
			Assert.Equal(Color.red, login.title.color);
			Assert.Equal("", account.nickname);

			login.inputFriendNickname.value = "Taken";
			Type(login, "Racer");
			Assert.True(Until(() => StatesOpened().Contains("OpenFirstGameScene")));
			Assert.Equal("Racer", account.nickname);
			Assert.Equal("Taken", account.recommender);
			Assert.Equal("Racer", GameStartingInfo.registeredNickname);
			Assert.Equal("Racer", MyAccount.Inst.stock.nickName);
			Assert.False(login.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AReturningAccountLogsInStraightToTheLobbyWithItsData()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();

			Assert.Equal(new[] { "LoadABScene", "StartNet", "UCB.GetUCBSession", "UCB.ConnectToServer", "UCB.SendUCBLoginPacket",
				"OpenFirstGameScene", "SendUserInfoPacket", "IdleState" }, StatesOpened());
			// Its new sign-in session is bound to the account that the saved userid names.
			Assert.Equal(FSM.UCB.GetUCBSession.ucbSession, veteran.ucbsession);
			Assert.Equal(veteran.sessionid, Zenbeto.Network.Manager.INST.sessionID);
			// MyAccount and the bags, from the nine replies of the initial sync and the message list.
			MyAccount account = MyAccount.Inst;
			Assert.Equal("Veteran", GameStartingInfo.registeredNickname);
			Assert.Equal("Veteran", account.stock.nickName);
			Assert.Equal(1234, account.stock.mito);
			Assert.Equal(56, account.stock.cash);
			Assert.Equal(4, account.stock.stamina);
			Assert.Equal("ch_miki", account.character.stock.ID);
			Assert.Equal(veteran.curcar, account.vehicle.stock.GID);
			Assert.Equal(1, Bag.Character.Inst.Count);
			Assert.Equal(1, Bag.Vehicle.Inst.Count);
			Assert.Equal(3, Bag.Item.Inst.Get(veteran.items[0].gid).stock.stack);
			Assert.Equal(1, Bag.Message.Inst.Count);
			// The lobby's header shows them (the counters run up in two seconds).
			MainFrameUIManager header = Object.FindObjectOfType<MainFrameUIManager>();
			Host.Frames(70);
			Assert.Equal("1.2K", header.mito.GetComponent<UILabel>().text);
			Assert.Equal("56", header.cash.GetComponent<UILabel>().text);
			Assert.Equal("4/5", header.stamina.lbValue.text);
			Assert.Equal("1 / 50", LobbyUIRoot.Inst.GetComponentsInChildren<MessageUIManager>(true).Single().messageCount.text);
			// The tutorial, finished in an earlier run, stays off once the attendance book has closed.
			Assert.True(TutorialProcess.Inst.IsFinish);
			Assert.False(TutorialManager.Inst.IsEnable);
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ADroppedConnectionReconnectsSilentlyWithoutReloadingTheLobby()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();
			LobbyUIRoot lobby = LobbyUIRoot.Inst;
			int session = veteran.sessionid, before = StatesOpened().Length;

			server.DisconnectAll();

			Assert.True(Until(() => StatesOpened().Length > before && IFSM.current == FSM.IdleState.Inst));
			// The saved sign-in session logs in again; the lobby and its data stay as they were.
			Assert.Equal(new[] { "Disconnected", "StartNet", "UCB.GetUCBSession", "UCB.ConnectToServer", "UCB.SendUCBLoginPacket",
				"OpenFirstGameScene", "SendUserInfoPacket", "IdleState" }, StatesOpened().Skip(before));
			Assert.NotEqual(session, veteran.sessionid);
			Assert.Equal(veteran.sessionid, Zenbeto.Network.Manager.INST.sessionID);
			Assert.Same(lobby, LobbyUIRoot.Inst);
			Assert.Equal(veteran.curcar, MyAccount.Inst.vehicle.stock.GID);
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ServerErrorsShowTheirPacketErrorMessageAndMinus18ResendsSilently()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			List<long> userInfo = Record<UserInfoRes, long>(UserInfoRes.Register, r => r.errorcode);
			server.FailNext(131, -18);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			// The initial sync's UserInfoReq went again, unseen, and the second reply moved the game on.
			Assert.Equal(new long[] { -18, 0 }, userInfo);
			Assert.Empty(Boxes());

			// A code from -1 to -15 is shown with its message from the PacketError table, and the game quits.
			server.FailNext(501, -6);
			ChargeStamina();
			MessageBox box = null;
			Assert.True(Until(() => (box = Boxes().SingleOrDefault()) != null));
			Assert.Equal("Not enough currency : -6 \nApp will be quit.", box.message.text);
			Assert.Equal(56, veteran.diamond);
			Click(box.yesButton);
			Assert.True(Until(() => Host.QuitRequested));
		}

		[Fact]
		public void OneRequestIsInFlightAndATimeOutDisconnectsThenRetrySendsTheQueueAgain()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();
			List<string> answered = Record<GeneralCmdRes, string>(GeneralCmdRes.Register, r => ((GeneralCmdReq)r.trigger).cmd);
			BinaryProperty.responseTimeout = 0.5f;
			server.IgnoreNext(501);

			// The stamina charge sends two commands: the first waits for its reply, the second waits behind it.
			ChargeStamina();
			Assert.True(Until(() => WaitingQueue.Count == 1));
			Host.Frames(5);
			Assert.Equal(1, WaitingQueue.Count);
			Assert.Equal(2, ContentRequestQueue.Count);
			Assert.Equal(4, veteran.stamina);

			// No reply within the time-out: disconnected, and the player is asked.
			MessageBox box = null;
			Assert.True(Until(() => (box = Boxes().SingleOrDefault()) != null));
			Assert.Same(FSM.Disconnected.Inst, IFSM.current);
			Assert.Equal("Server doesn't response..", box.message.text);
			Click(box.yesButton);

			// Retry logs in again, and the queue goes out under the new session; each reply finds its own request.
			Assert.True(Until(() => IFSM.current == FSM.IdleState.Inst && answered.Count == 2 && MyAccount.Inst.stock.stamina == 9));
			Assert.Equal(new[] { "/addcash -1", "/addstamina 5" }, answered);
			Assert.Equal(55, veteran.diamond);
			Assert.Equal(9, veteran.stamina);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheBackKeyAsksBeforeQuittingAndLoggingOutQuits()
		{
			StartUpToTheRefusal();
			Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();
			int reported = GPAndroid.Calls.Count;

			// The back key at the top of the lobby asks; Cancel stays.
			Press(KeyCode.Escape);
			MessageBox box = Boxes().Single();
			Assert.Equal("Quit the game?", box.message.text);
			Click(box.noButton);
			Assert.True(Until(() => Boxes().Length == 0));
			Assert.False(Host.QuitRequested);

			// Log out from the pause menu (the top panel's option button opens it): a warning, then the platform session
			// closes, GamePortal hears it and the game quits.
			OpenThePauseMenu();
			Click(Object.FindObjectOfType<LogoutButton>().gameObject);
			box = Boxes().Single();
			Assert.Equal("You will be logged out and the app will quit.", box.message.text);
			Click(box.yesButton);
			Assert.True(Until(() => Host.QuitRequested));
			Assert.StartsWith("trackEvent logout", GPAndroid.Calls.Skip(reported).Single());
		}

		// The charge button beside the stamina, confirmed.
		static void ChargeStamina()
		{
			Click(Object.FindObjectOfType<StaminaCon>().chargeBtn);
			MessageBox box = Boxes().Single();
			Assert.Equal("Not enough stamina. Get more stamina?", box.message.text);
			Click(box.yesButton);
			Assert.True(Until(() => !Boxes().Contains(box)));
		}

		static void Type(LoginManager login, string nickname)
		{
			login.inputNickname.value = nickname;
			Click(login.transform.Find("OK").gameObject);
		}

		// The message a refused nickname brings up; the box is closed and the game waits for another nickname.
		static string Refused(LoginManager login, string nickname)
		{
			Type(login, nickname);
			MessageBox box = null;
			Assert.True(Until(() => (box = Boxes().SingleOrDefault()) != null && IFSM.current == FSM.UCB.WaitNickname.Inst));
			string message = box.message.text;
			Click(box.yesButton);
			Assert.True(Until(() => Boxes().Length == 0));
			return message;
		}

		// A value of every reply of that type from now on.
		static List<T> Record<TRes, T>(Action<EventManager.IHandler> register, Func<TRes, T> value) where TRes : class
		{
			Recorder<TRes, T> recorder = new Recorder<TRes, T>(value);
			register(recorder);
			return recorder.Values;
		}

		sealed class Recorder<TRes, T> : EventManager.IHandler where TRes : class
		{
			readonly Func<TRes, T> value;
			public readonly List<T> Values = new List<T>();
			public Recorder(Func<TRes, T> value) { this.value = value; }
			public void OnEvent(EventManager.IEvent e)
			{
				if (e is TRes res)
					Values.Add(value(res));
			}
		}
	}
}
