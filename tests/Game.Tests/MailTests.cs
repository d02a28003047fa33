/*
 * Drives the lobby's mailbox, notice list, coupon popup and server reward pushes through the real
 * UI against the test server, then checks both what the client shows and what the server-side
 * account holds. Most tests seed the server state (messages, notices) after StartUpToTheRefusal
 * and before MoveOnAsLauncherWould, so that data arrives with the initial sync. The coupon tests
 * start from EnterTheLobbyAsVeteran, and one adds its code after the lobby is up. The figures
 * 1234, 56 and 4 are the veteran account's starting mito, cash and stamina. The veteran also has
 * one message already waiting, a gift of one stamina.
 */
using System;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 43-46: the mailbox and its gifts, the notices, a coupon code, the server's reward pushes.
	public class MailTests : GameTest
	{
		/// <summary>
		/// Passing true searches inactive children too, so the panel is found before it has been
		/// opened; Single fails the test unless there is exactly one.
		/// </summary>
		static MessageUIManager MessagePanel()
		{
			return LobbyUIRoot.Inst.GetComponentsInChildren<MessageUIManager>(true).Single();
		}

		[Fact]
		public void TheMailboxListsEachKindOfGiftAndTakingThemAddsThemToTheAccount()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			// Seeded before the launcher step, so these four come in with the initial sync, beside
			// the veteran's own message.
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "GM", msgtype = 1, msgtext = "Welcome", itemparam = "{\"mito\":500}" });
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "GM", msgtype = 1, itemparam = "{\"cash\":7}" });
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "GM", msgtype = 1, itemparam = "{\"id\":\"I_cs_turbo\",\"stack\":2}" });
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "GM", msgtype = 1, itemparam = "{\"id\":\"car_hatch01\",\"level\":1}" });
			MoveOnAsLauncherWould();
			EnterTheLobby();

			ClickLobbyButton(Define.LobbyAction.MessageOpen);
			MessageUIManager panel = MessagePanel();
			// Passing false leaves out inactive nodes, so a node that is hidden once its message
			// is taken no longer counts.
			MessageNode[] nodes = panel.GetComponentsInChildren<MessageNode>(false);
			Assert.True(panel.gameObject.activeInHierarchy);
			// Five is the four seeded messages plus the one the veteran already had.
			Assert.Equal("5 / 50", panel.messageCount.text);
			// Ordered by GID, the veteran's one-stamina gift comes first and shows "1". The car
			// message has an empty item label because its name goes on the vehicle root instead.
			Assert.Equal(new[] { "1", "500", "7", "Turbo x2", "" }, nodes.OrderBy(n => n.GID).Select(n => n.itemName.text));
			Assert.Equal("Pony Hatch", nodes.Single(n => n.vehicleRoot.activeSelf).vehicleName.text);
			Assert.Equal("Welcome", nodes.Single(n => n.itemName.text == "500").messageLabel.text);

			// One message taken: its mito is added and its node goes.
			MessageNode mito = nodes.Single(n => n.itemName.text == "500");
			Click(mito.takeItButton);
			// Waits for the take request's reply before the client and server sides are compared.
			Assert.True(Until(Settled));
			// The mito becomes 1234 + 500 = 1734, on the client here and in the server account's
			// gold below.
			Assert.Equal(1234 + 500, MyAccount.Inst.stock.mito);
			Assert.False(mito.gameObject.activeSelf);
			Assert.Equal("4 / 50", panel.messageCount.text);
			Assert.Equal(1234 + 500, a.gold);

			// Take-All: the stamina, the cash, the item and the car.
			Click(panel.takeAllButton);
			// Waits for the server's list to empty and for the client to settle, because Take-All
			// is not finished until both have happened.
			Assert.True(Until(() => a.messages.Count == 0 && Settled()));
			Assert.True(Until(() => panel.messageCount.text == "0 / 50"));
			Assert.Equal(56 + 7, MyAccount.Inst.stock.cash);
			// The stamina comes from the veteran's own gift, 4 + 1 = 5.
			Assert.Equal(4 + 1, MyAccount.Inst.stock.stamina);
			// The take adds the turbo as the account's last item, with the stack of 2 from its
			// itemparam.
			Assert.Equal(2, Bag.Item.Inst.Get(a.items.Last().gid).stock.stack);
			Assert.Equal(2, Bag.Vehicle.Inst.Count);
			// The car joins the veteran's one car but does not replace the current one.
			Assert.Contains(a.cars, c => c.id == "car_hatch01" && Bag.Vehicle.Inst.Get(c.gid) != null && c.gid != a.curcar);
			Assert.Empty(panel.GetComponentsInChildren<MessageNode>(false));
			// No message box came up during the takes.
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		// A ranking reward's text names the rank's category (its ranktype) and the player's position (its rankpos).
		[Fact]
		public void ARankingRewardInTheMailboxShowsItsCategoryAndPosition()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			a.messages.Add(new Servers.MessageRec { gid = server.State.NewGid(), sendername = "ranking", msgtype = 1,
				msgtext = "{\"type\":\"score\",\"season\":1,\"ranktype\":3,\"rankpos\":12,\"rankpoint\":5}", itemparam = "{\"cash\":3}" });
			MoveOnAsLauncherWould();
			EnterTheLobby();

			ClickLobbyButton(Define.LobbyAction.MessageOpen);
			// The node is found by the seeded message's GID, because the veteran's own message
			// also has a node.
			MessageNode node = MessagePanel().GetComponentsInChildren<MessageNode>(false).Single(n => n.GID == a.messages.Last().gid);
			Assert.Equal("HUV Rank No.12", node.messageLabel.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheNoticesOpenInTheLobbyTheirDetailOpensTheUrlAndTheNoticeButtonAsksForThemAgain()
		{
			StartUpToTheRefusal();
			Veteran();
			// Six notices fill more than one page, and only the second has a url.
			for (int i = 1; i <= 6; i++)
				server.State.Notices.Add(new Servers.NoticeRec { title = "Notice " + i, text = "Text " + i, url = i == 2 ? "http://notice.cdn.example/event2.html" : "" });
			MoveOnAsLauncherWould();
			// At a device's pace (the replies of the initial sync come in between the frames that load the lobby).
			NoticeUIManager notices = null;
			// Polls every 10 ms so that the initial sync's replies interleave with the lobby's
			// loading frames. The lambda also captures the notice panel for later use.
			Assert.True(Until(() => { System.Threading.Thread.Sleep(10); return LobbyUIRoot.Inst != null && LobbyUIRoot.Inst.loadingStep == Loading.Step.Finished1
				&& (notices = Object.FindObjectsOfType<NoticeUIManager>().SingleOrDefault()) != null && Settled(); }, 30));
			NoticeList list = notices.GetComponentInChildren<NoticeList>();
			NoticeDesc desc = notices.GetComponentInChildren<NoticeDesc>();
			Assert.False(NoticeUIManager.isClosed);
			// The attendance book waits until the notices are closed.
			Assert.Null(AttendUIManager.Inst);
			// With five notices to a page, six notices make two pages.
			Assert.Equal("1/2", list.listPageNum.text);
			Assert.Equal("Notice 1", list.listBtn1.GetComponent<NoticeButtonChild>().label.text);
			Assert.Equal("Notice 1", desc.title.text);
			// Notice 1's url is empty, and its detail view stays hidden.
			Assert.False(desc.detailView.activeSelf);

			Click(list.listBtn2);
			Assert.Equal("Text 2", desc.text.text);
			Click(desc.detailView);
			Assert.Equal("http://notice.cdn.example/event2.html", Application.OpenedURLs.Last());

			// The next page holds the sixth notice alone.
			Click(list.rightBtn);
			Assert.Equal("2/2", list.listPageNum.text);
			Assert.Equal("Notice 6", list.listBtn1.GetComponent<NoticeButtonChild>().label.text);
			// The second page has only one notice, so its second button is hidden.
			Assert.False(list.listBtn2.activeSelf);
			Click(list.listBtn1);
			Assert.Equal("Text 6", desc.text.text);

			// Closed: the attendance book opens; then the lobby's notice button asks for the notices again.
			Click(notices.closeButton);
			Assert.True(Until(() => NoticeUIManager.isClosed));
			Assert.True(Until(() => AttendUIManager.Inst != null && Settled()));
			Click(AttendUIManager.Inst.yesButton);
			// Removed on the server before the button is pressed, so the shorter list proves the
			// notices were fetched again: five notices fit on one page, which now starts with
			// Notice 2.
			server.State.Notices.RemoveAt(0);
			ClickLobbyButton(Define.LobbyAction.OpenNotice);
			Assert.True(Until(() => Bag.Notice.Inst.Count == 5 && Settled()));
			Assert.False(NoticeUIManager.isClosed);
			Assert.Equal("1/1", list.listPageNum.text);
			Assert.Equal("Notice 2", list.listBtn1.GetComponent<NoticeButtonChild>().label.text);
			Assert.Empty(Host.Exceptions);
		}

		// With no notices, the notice list opened from the lobby turns its pages without a fault.
		[Fact]
		public void TheNoticeListWithNoNoticesTurnsItsPagesWithoutAFault()
		{
			EnterTheLobbyAsVeteran();
			ClickLobbyButton(Define.LobbyAction.OpenNotice);
			Assert.True(Until(() => !NoticeUIManager.isClosed && Settled()));
			NoticeList list = Object.FindObjectsOfType<NoticeUIManager>().Single().GetComponentInChildren<NoticeList>();
			// Turning right and then left with zero notices exercises the paging on an empty list.
			Click(list.rightBtn);
			Click(list.leftBtn);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ACouponCodeTypedInThePopupPutsItsGiftInTheMailbox()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			// Registered after the lobby is up, so only the coupon request can bring this gift.
			server.State.PromotionCodes["SPRING2026"] = "{\"cash\":10}";

			OpenThePauseMenu();
			Click(Object.FindObjectOfType<UIOpenCouponDlg>().gameObject);
			Assert.True(Until(() => DCPopup.Inst != null && DCPopup.Inst.Panel.gameObject.activeSelf && Settled()));
			PopupCoupon popup = DCPopup.Inst.GetComponentInChildren<PopupCoupon>();
			// The field shows its placeholder before anything is typed.
			Assert.Equal("Input here", popup.inputText.text);
			popup.GetComponentInChildren<UIInput>().value = "SPRING2026";
			Click(DCPopup.Inst.yesButton);

			Assert.True(Until(() => Boxes().Length == 1 && Settled()));
			Assert.Equal("Thank! Enjoy fun.", Boxes()[0].message.text);
			// The gift goes to the mailbox, not straight into stock: two messages, the veteran's
			// gift and the coupon's.
			Assert.Equal(2, Bag.Message.Inst.Count);
			Assert.Equal("2 / 50", MessagePanel().messageCount.text);
			Assert.Equal("{\"cash\":10}", a.messages.Last().itemparam);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnUnknownCouponCodeIsRefusedWithABoxAndTheGameGoesOn()
		{
			EnterTheLobbyAsVeteran();

			OpenThePauseMenu();
			Click(Object.FindObjectOfType<UIOpenCouponDlg>().gameObject);
			Assert.True(Until(() => DCPopup.Inst != null && Settled()));
			DCPopup.Inst.GetComponentInChildren<UIInput>().value = "NOSUCHCODE";
			Click(DCPopup.Inst.yesButton);

			Assert.True(Until(() => Boxes().Length == 1 && Settled()));
			// The server's error code is appended to the message. The game is not quit for this
			// code.
			Assert.Equal("Registration failed : -401", Boxes()[0].message.text);
			Assert.False(Host.QuitRequested);
			// The mailbox still holds only the veteran's own message.
			Assert.Equal(1, Bag.Message.Inst.Count);
			Assert.Empty(Host.Exceptions);
		}

		// The friend's gift taken, the mailbox closed by its Close button; then each push brings a new mail, which lights
		// the message button's badge.
		[Fact]
		public void RankingLoginAndAttendancePushesRefreshTheMailboxAndTheStreakReachesTheAttendanceBook()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			ClickLobbyButton(Define.LobbyAction.MessageOpen);
			MessageUIManager panel = MessagePanel();
			// Taking the only message empties the mailbox so that each push below can be counted
			// from zero.
			Click(panel.GetComponentInChildren<MessageNode>().takeItButton);
			Assert.True(Until(() => a.messages.Count == 0 && Settled()));
			// The Close button is found by its child name under the panel.
			Click(panel.transform.Find("Close").gameObject);
			Assert.False(panel.gameObject.activeSelf);
			UISprite badge = Object.FindObjectsOfType<BubblePopup>().Single(b => b.action == Define.LobbyAction.MessageUpdate).bubbleNew;
			// With no mail left, the badge starts off.
			Assert.False(badge.enabled);

			// Each Reward push adds one mail on the server and makes the client refresh its
			// mailbox.
			Servers.GameHandlers.Reward(server, a, Servers.GameHandlers.RankingRewardEvent, "GM", "{\"cash\":3}");
			Assert.True(Until(() => panel.messageCount.text == "1 / 50" && Settled()));
			Assert.True(badge.enabled);
			Servers.GameHandlers.Reward(server, a, Servers.GameHandlers.LoginRewardEvent, "GM", "{\"mito\":100}");
			Assert.True(Until(() => Bag.Message.Inst.Count == 2 && Settled()));
			// The last argument carries the streak of 4 days, which reaches the attendance book
			// without marking it rewarded.
			Servers.GameHandlers.Reward(server, a, Servers.GameHandlers.AttendenceChainEvent, "GM", "{\"mito\":200}", 4);
			Assert.True(Until(() => Bag.Message.Inst.Count == 3 && Settled()));
			Assert.Equal(4, MyAccount.Inst.AttendBook.AttendStreakCount);
			Assert.False(MyAccount.Inst.AttendBook.IsAttendStreakRewarded);
			Assert.Equal("3 / 50", panel.messageCount.text);
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}
	}
}
