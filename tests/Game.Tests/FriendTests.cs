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
	// Jobs 33-42: the friend list, removing a friend, the daily gift, requests, finding players, recommendation and
	// invite rewards, Facebook, profile pictures and the friend-point gift box.
	public class FriendTests : GameTest
	{
		// Another account, with a character of that level.
		Servers.Account Other(string nickname, int level)
		{
			// Create adds the account to the server's state, and the single ch_miki character it
			// gets here is what the list's level label shows; for example, Other("Alice", 5)
			// appears as "Lv. 5".
			Servers.Account o = server.State.Create();
			o.nickname = nickname;
			o.characters.Add(new Servers.CharacterRec { id = "ch_miki", level = level });
			o.curcharacter = "ch_miki";
			return o;
		}

		// The two sides of a friendship in the given state, as `me` sees it (1 friends, 2 asked, 3 asked by the other).
		static void Befriend(Servers.Account me, Servers.Account other, long state)
		{
			// Both dictionaries are keyed by the other account's UserNo, and both sides are
			// written so the server sees a consistent pair.
			me.friends[other.UserNo] = state;
			// 5 - state mirrors a request: 2 (asked) on my side becomes 3 (asked by the other) on
			// theirs, and 3 becomes 2; 1 stays 1.
			other.friends[me.UserNo] = state == 1 ? 1 : 5 - state;
		}

		// The friend screen opened from the lobby, on its friend list.
		static FriendUIManager OpenFriends()
		{
			ClickLobbyButton(Define.LobbyAction.FriendOpen);
			FriendUIManager screen = Object.FindObjectOfType<FriendUIManager>();
			// The screen must be visible before it is returned, so a lobby button that failed to
			// open it stops the test here.
			Assert.True(screen.gameObject.activeInHierarchy);
			return screen;
		}

		// The sub-panel's tab clicked.
		static void Tab(FriendUIManager screen, string name)
		{
			// Tabs are found by child name, as the tests below use: "AcceptFriend", "SuggestUser",
			// "FriendList", "Recommander" and "InviteFriend".
			Click(screen.buttonHolder.transform.Find(name).gameObject);
		}

		// The nodes of a list, in the grid's order (active ones only).
		static T[] Nodes<T>(Component panel) where T : FriendWidget
		{
			// Sorting by -y puts the top row first, and x breaks ties left to right; for example,
			// a node at y 0 comes before one at y -100 because 0 < 100.
			return panel.GetComponentsInChildren<T>().OrderBy(n => -n.transform.localPosition.y).ThenBy(n => n.transform.localPosition.x).ToArray();
		}

		static T Node<T>(Component panel, string nickname) where T : FriendWidget
		{
			// Single throws when no row or more than one row has that nickname, so a missing or
			// duplicated row fails the test at this point.
			return Nodes<T>(panel).Single(n => n.accountName.text == nickname);
		}

		// The confirm box answered yes; then until it has gone and every request has its reply.
		static void Confirm()
		{
			// Waiting for exactly one box means a second box left open would time out here rather
			// than get clicked.
			Assert.True(Until(() => Boxes().Length == 1));
			Click(Boxes().Single().yesButton);
			// Also waiting for an empty queue ensures the server's reply has been handled before
			// the caller inspects accounts or bags.
			Assert.True(Until(() => Boxes().Length == 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		static string Localized(string id)
		{
			// Comparing with the loaded table's text keeps the assertions independent of any
			// literal wording.
			return RALNEZO.Content.Flyweight.Localize.POOL.Create(id).ToString();
		}

		// How many requests of that type the server has answered since the start.
		int Requests(int type)
		{
			// The trailing space after the type keeps, for example, type 12 from also counting
			// lines for type 120.
			return Logged().Split('\n').Count(l => l.StartsWith("[game] " + type + " "));
		}

		[Fact]
		public void TheFriendListShowsFriendsAndSentRequestsAndTheLobbyBadgeTellsOfIncomingOnes()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			Befriend(me, Other("Alice", 5), 1);
			Befriend(me, Other("Bob", 2), 1);
			// Carol's state 3 is an incoming request, so she stays off the friend list but lights
			// the lobby badge.
			Befriend(me, Other("Carol", 1), 3);
			Befriend(me, Other("Dave", 7), 2);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			UISprite badge = Object.FindObjectsOfType<BubblePopup>().Single(b => b.action == Define.LobbyAction.FriendUpdate).bubbleNew;
			Assert.True(badge.enabled);

			FriendUIManager screen = OpenFriends();
			FriendListPanel list = screen.GetComponentInChildren<FriendListPanel>();
			FriendNode[] nodes = Nodes<FriendNode>(list);
			// Friends first, then sent requests; by level within.
			Assert.Equal(new[] { "Alice", "Bob", "Dave" }, nodes.Select(n => n.accountName.text));
			Assert.Equal(new[] { "Lv. 5", "Lv. 2", "Lv. 7" }, nodes.Select(n => n.level.text));
			// Only Dave's row, a sent request (state 2), shows the requesting mark.
			Assert.Equal(new[] { false, false, true }, nodes.Select(n => n.requesting.activeSelf));
			// The gift button appears only on rows of real friends (state 1).
			Assert.Equal(new[] { true, true, false }, nodes.Select(n => n.mitronButton.activeSelf));
			// Only the three listed rows count toward the total; Carol's incoming request is not
			// counted.
			Assert.Equal("3 / 30", list.friendCountLabel.text);
			// Neither the friend screen's prefabs nor the friend point prefabs may have failed to
			// load.
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/01Lobby/06Friend", Logged());
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/FriendPoint", Logged());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void RemovingAFriendAfterConfirmingDropsItOnBothSides()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran(), alice = Other("Alice", 5), bob = Other("Bob", 2);
			Befriend(me, alice, 1);
			Befriend(me, bob, 1);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendListPanel list = OpenFriends().GetComponentInChildren<FriendListPanel>();

			Click(Node<FriendNode>(list, "Alice").delButton);
			Confirm();
			// The delete must have gone out as a packet logged with operation 5.
			Assert.Contains("\"operation\": 5", Logged());
			Assert.False(me.friends.ContainsKey(alice.UserNo));
			Assert.False(alice.friends.ContainsKey(me.UserNo));
			Assert.Null(Bag.Friend.Inst.Get(alice.UserNo));
			// Until is needed because the row is removed only after the reply arrives.
			Assert.True(Until(() => Nodes<FriendNode>(list).Length == 1));
			Assert.Equal("Bob", Nodes<FriendNode>(list).Single().accountName.text);
			Assert.Equal("1 / 30", list.friendCountLabel.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheDailyGiftGoesToTheFriendsMailboxAndItsButtonHidesForTheDay()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran(), alice = Other("Alice", 5);
			Befriend(me, alice, 1);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			FriendNode node = Node<FriendNode>(screen.GetComponentInChildren<FriendListPanel>(), "Alice");

			Click(node.mitronButton);
			Confirm();
			// The gift arrives as Alice's only mail, carries my UserNo as sender, and has msgtype
			// 0.
			Servers.MessageRec gift = alice.messages.Single();
			Assert.Equal(me.UserNo, gift.senderuserno);
			Assert.Equal(0, gift.msgtype);
			// The button hides as soon as the gift is confirmed, without waiting for a reopen.
			Assert.False(node.mitronButton.activeSelf);
			// Closed and opened again, the list is rebuilt from the bag: still hidden.
			Click(screen.transform.Find("Close").gameObject);
			Assert.False(screen.gameObject.activeSelf);
			screen = OpenFriends();
			Assert.False(Node<FriendNode>(screen.GetComponentInChildren<FriendListPanel>(), "Alice").mitronButton.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheGiftButtonComesBackADayAfterTheLastGiftByTheServerClock()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran(), alice = Other("Alice", 5), bob = Other("Bob", 2);
			Befriend(me, alice, 1);
			Befriend(me, bob, 1);
			// staminaDates holds the server-clock time of the last gift in ms. 23 h is 82,800,000
			// ms, less than a day's 86,400,000, so Alice's button stays hidden.
			me.staminaDates[alice.UserNo] = Servers.GameState.NowMs() - 23 * 3600 * 1000L;
			// 25 h is 90,000,000 ms, past a day, so Bob's button is back.
			me.staminaDates[bob.UserNo] = Servers.GameState.NowMs() - 25 * 3600 * 1000L;
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendListPanel list = OpenFriends().GetComponentInChildren<FriendListPanel>();

			Assert.False(Node<FriendNode>(list, "Alice").mitronButton.activeSelf);
			Assert.True(Node<FriendNode>(list, "Bob").mitronButton.activeSelf);
		}

		[Fact]
		public void AcceptingARequestMakesBothFriendsAndRefusingOneDropsIt()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran(), carol = Other("Carol", 3), dan = Other("Dan", 4);
			Befriend(me, carol, 3);
			Befriend(me, dan, 3);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			Tab(screen, "AcceptFriend");
			RequestFriendPanel requests = screen.GetComponentInChildren<RequestFriendPanel>();
			// Dan (level 4) is listed above Carol (level 3), so the higher level comes first, as
			// on the friend list.
			Assert.Equal(new[] { "Dan", "Carol" }, Nodes<RequestFriendNode>(requests).Select(n => n.accountName.text));

			Click(Node<RequestFriendNode>(requests, "Carol").acceptButton);
			Confirm();
			// Accepting turns both sides into friends, state 1.
			Assert.Equal(1, me.friends[carol.UserNo]);
			Assert.Equal(1, carol.friends[me.UserNo]);
			Click(Node<RequestFriendNode>(requests, "Dan").refuseButton);
			Confirm();
			// Refusing removes the entry from both accounts instead of keeping a refused state.
			Assert.False(me.friends.ContainsKey(dan.UserNo));
			Assert.False(dan.friends.ContainsKey(me.UserNo));
			Assert.True(Until(() => Nodes<RequestFriendNode>(requests).Length == 0));

			Tab(screen, "FriendList");
			Assert.Equal("Carol", Nodes<FriendNode>(screen.GetComponentInChildren<FriendListPanel>()).Single().accountName.text);
			Assert.True(Bag.Friend.Inst.Get(carol.UserNo).stock.isFriend);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void PlayersAreSuggestedOrFoundByNicknameAndAskedToBeFriends()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			// Erin, Frank and Gina are strangers; Dana is a friend and Hal a sent request, so
			// neither may be suggested.
			Other("Erin", 2);
			Servers.Account frank = Other("Frank", 3);
			Other("Gina", 4);
			Befriend(me, Other("Dana", 5), 1);
			Befriend(me, Other("Hal", 6), 2);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			AddPlayerPanel add = screen.panelHolder.transform.Find("AddPlayerPanel").GetComponent<AddPlayerPanel>();

			// Suggestions: everyone else but friends and requests, asked for once within UpdateIntervalSec.
			Tab(screen, "SuggestUser");
			Assert.True(Until(() => Nodes<AddPlayerNode>(add).Length == 3));
			// The order follows level, highest first: Gina 4, Frank 3, Erin 2.
			Assert.Equal(new[] { "Gina", "Frank", "Erin" }, Nodes<AddPlayerNode>(add).Select(n => n.accountName.text));
			Tab(screen, "FriendList");
			Tab(screen, "SuggestUser");
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			// Leaving the tab and coming back must not send a second FindNickname request.
			Assert.Equal(1, Requests(Servers.GameHandlers.FindNickname));
			Assert.Equal(3, Nodes<AddPlayerNode>(add).Length);

			// A search by nickname: one player.
			add.inputLabel.transform.parent.GetComponent<UIInput>().value = "Fra";
			Click(add.searchButton);
			Assert.True(Until(() => Nodes<AddPlayerNode>(add).Length == 1));
			AddPlayerNode node = Nodes<AddPlayerNode>(add).Single();
			Assert.Equal("Frank", node.accountName.text);

			Click(node.requestButton);
			Click(Boxes().Single().yesButton);
			// Asking needs two boxes: the confirm, then this success notice.
			Assert.True(Until(() => Boxes().Length == 1 && Boxes()[0].message.text == Localized("succeeded_it_takes_several_minutes")));
			// The request leaves me at 2 and Frank at 3, the same pairing that Befriend builds.
			Assert.Equal(2, me.friends[frank.UserNo]);
			Assert.Equal(3, frank.friends[me.UserNo]);
			// The client's bag records the sent state too, not only the server.
			Assert.Equal(2, Bag.Friend.Inst.Get(frank.UserNo).stock.state);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 0));
			Assert.Empty(Host.Exceptions);

			// Nobody by that name: the harmless mistake.
			add.inputLabel.transform.parent.GetComponent<UIInput>().value = "Nobody";
			Click(add.searchButton);
			Assert.True(Until(() => Boxes().Length == 1));
			// An unknown nickname gets the "not_found" box and throws nothing.
			Assert.Equal(Localized("not_found"), Boxes().Single().message.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void WithEveryFriendSlotTakenNoRequestIsSentAndTheShopIsOffered()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			Servers.Account erin = Other("Erin", 2);
			Other("Gina", 4);
			// Thirty friends fill every slot of the "/ 30" count, yet strangers are still
			// suggested.
			for (int i = 0; i < 30; i++)
				Befriend(me, Other("Friend" + i, 1), 1);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			Tab(screen, "SuggestUser");
			AddPlayerPanel add = screen.panelHolder.transform.Find("AddPlayerPanel").GetComponent<AddPlayerPanel>();
			Assert.True(Until(() => Nodes<AddPlayerNode>(add).Any(n => n.accountName.text == "Erin")));

			Click(Node<AddPlayerNode>(add, "Erin").requestButton);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 1 && Boxes()[0].message.text == Localized("your_friend_count_is_Max")));
			// The client refuses before sending: the log holds no AddFriend request at all.
			Assert.Equal(0, Requests(Servers.GameHandlers.AddFriend));
			Assert.False(erin.friends.ContainsKey(me.UserNo));
		}

		[Fact]
		public void RecommendationRewardsAreClaimedByTierAndArriveByMail()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			// recommender is matched by nickname, so Hank and Ivy count toward Veteran's total of
			// 2 and Jack does not.
			Other("Hank", 1).recommender = "Veteran";
			Other("Ivy", 1).recommender = "Veteran";
			Other("Jack", 1).recommender = "Someone";
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			Tab(screen, "Recommander");
			RecommenderPanel panel = screen.GetComponentInChildren<RecommenderPanel>();
			Assert.Equal("2", panel.recommendCount.text);
			RecommandReward[] tiers = { panel.reward1, panel.reward2, panel.reward3, panel.reward4, panel.reward5 };
			Assert.Equal(new[] { "1", "5", "10", "20", "30" }, tiers.Select(t => t.lbTargetCount.text));
			// Only the first tier's threshold (1) is reached with 2 recommendations, so only its
			// collider takes clicks.
			Assert.Equal(new[] { true, false, false, false, false }, tiers.Select(t => t.btnGetButton.GetComponent<BoxCollider>().enabled));
			Assert.Equal("Mito", panel.reward1.itemName.text);

			int mails = Bag.Message.Inst.Count;
			Click(panel.reward1.btnGetButton);
			Assert.True(Until(() => Bag.Message.Inst.Count == mails + 1 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.False(panel.reward1.btnGetButton.activeSelf);
			// The server records the claimed tier as 1, so the same tier cannot be claimed twice.
			Assert.Equal(new long[] { 1 }, me.recommendRewarded);
			// The reward goes out as mail whose itemparam carries 1000 mito.
			Assert.Equal("{\"mito\":1000}", me.messages.Last().itemparam);
			// A mail from the game, not a friend's gift.
			Assert.Equal("", Bag.Message.Inst.Get(me.messages.Last().gid).stock.msgText);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FacebookIsLinkedOnLoginAndUnlinkedOnLogout()
		{
			Servers.Account me = EnterTheLobbyAsVeteran();
			FriendUIManager screen = OpenFriends();
			Tab(screen, "InviteFriend");
			UIFacebookLoginButton button = screen.GetComponentInChildren<UIFacebookLoginButton>();
			Assert.Equal("Disconnected", button.connectionState.text);

			Click(button.gameObject);
			// Both conditions are awaited because the server link arrives after the login.
			Assert.True(Until(() => button.connectionState.text == "Connected" && me.facebookid != ""));
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(FB.UserId, me.facebookid);
			// After the first login, both preference keys hold the user id.
			Assert.Equal(FB.UserId, PlayerPrefs.GetString("Facebook.id"));
			Assert.Equal(FB.UserId, PlayerPrefs.GetString("Facebook.firstLogin"));

			Click(button.gameObject);
			// Logging out clears the server's facebookid back to "" and empties the stored
			// preference.
			Assert.True(Until(() => me.facebookid == "" && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal("Disconnected", button.connectionState.text);
			Assert.False(FB.IsLoggedIn);
			Assert.Equal("", PlayerPrefs.GetString("Facebook.id"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void InvitedFacebookFriendsAreCountedAndTheirRewardIsClaimed()
		{
			Servers.Account me = EnterTheLobbyAsVeteran();
			FriendUIManager screen = OpenFriends();
			Tab(screen, "InviteFriend");
			InviteFriendPanel panel = screen.GetComponentInChildren<InviteFriendPanel>();
			Assert.Equal("0", panel.invitedCount.text);
			Assert.False(panel.reward1.btnGetButton.GetComponent<BoxCollider>().enabled);

			// The player picks two friends in the request dialog.
			FB.InviteRecipients = new[] { "1001", "1002" };
			Click(screen.GetComponentInChildren<UIFacebookRequest>().gameObject);
			Assert.True(Until(() => panel.invitedCount.text == "2" && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal(new[] { "1001", "1002" }, me.invited);
			// Two invitations reach the first tier, so its button takes clicks.
			Assert.True(panel.reward1.btnGetButton.GetComponent<BoxCollider>().enabled);

			int mails = Bag.Message.Inst.Count;
			Click(panel.reward1.btnGetButton);
			Assert.True(Until(() => Bag.Message.Inst.Count == mails + 1 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.False(panel.reward1.btnGetButton.activeSelf);
			Assert.Equal(new long[] { 1 }, me.inviteRewarded);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void FriendsProfilePicturesAreLoadedFromFacebookOnceEach()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran(), alice = Other("Alice", 5), bob = Other("Bob", 2);
			alice.facebookid = "1001";
			bob.facebookid = "1002";
			Befriend(me, alice, 1);
			Befriend(me, bob, 1);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			FriendListPanel list = screen.GetComponentInChildren<FriendListPanel>();

			Func<string, UITexture> picture = name => Node<FriendNode>(list, name).characterImage.GetComponent<UITexture>();
			Assert.True(Until(() => picture("Alice").enabled && picture("Bob").enabled));
			// 83 is the width of that blank image; while the picture shows, the character sprite
			// is hidden.
			Assert.Equal(83, picture("Alice").mainTexture.width);
			Assert.False(Node<FriendNode>(list, "Alice").characterImage.enabled);

			// Opened again: from the cache.
			Click(screen.transform.Find("Close").gameObject);
			screen = OpenFriends();
			list = screen.GetComponentInChildren<FriendListPanel>();
			Assert.True(Until(() => picture("Alice").enabled && picture("Bob").enabled));
			// Only one GET for Alice's picture across both openings proves the second opening read
			// from the cache.
			Assert.Equal(1, Logged().Split('\n').Count(l => l.StartsWith("[web] GET http://graph.facebook.example/1001/picture")));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheFriendPointGiftBoxOpensAt100PointsShowsTheGiftAndThenStaysShut()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			// 150 points shows the gauge full at "100%" and enables it; opening the box spends 100
			// and leaves 50.
			me.friendpoint = 150;
			// The server's next friend-point gift is set to kind 2, which gives the I_cs_turbo
			// item checked below.
			server.State.nextFriendPointGift = 2; // an item
			MoveOnAsLauncherWould();
			EnterTheLobby();
			FriendUIManager screen = OpenFriends();
			FriendShipGift gauge = screen.GetComponentInChildren<FriendShipGift>();
			Assert.Equal("100%", gauge.label.text);
			Assert.True(gauge.GetComponent<BoxCollider>().enabled);

			Click(gauge.gameObject);
			Confirm();
			FriendShipGiftBox box = FriendShipGiftBox.Inst;
			Assert.True(box.gameObject.activeSelf);
			Assert.Equal(RALNEZO.Content.Flyweight.Item.POOL.Get("I_cs_turbo").Name, box.itemName.text);
			Assert.Equal(50, me.friendpoint);
			// The veteran's one item plus the gift makes two, and the gift is appended at index 1.
			Assert.Equal(2, me.items.Count);
			Assert.NotNull(Bag.Item.Inst.Get(me.items[1].gid));
			Assert.Equal(50, MyAccount.Inst.stock.friendpoint);
			// Below 100 points the box stays shut.
			Assert.Equal("50%", gauge.label.text);
			Assert.False(gauge.GetComponent<BoxCollider>().enabled);

			// The question mark fades, then the close button takes clicks.
			Click(box.questionMark);
			// Until waits for the question mark's fade before the close button's collider turns
			// on.
			Assert.True(Until(() => box.closeButton.GetComponent<BoxCollider>().enabled));
			Click(box.closeButton);
			Assert.True(Until(() => !box.gameObject.activeSelf));
			Assert.Empty(Host.Exceptions);
		}
	}
}
