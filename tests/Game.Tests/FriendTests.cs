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
			Servers.Account o = server.State.Create();
			o.nickname = nickname;
			o.characters.Add(new Servers.CharacterRec { id = "ch_miki", level = level });
			o.curcharacter = "ch_miki";
			return o;
		}

		// The two sides of a friendship in the given state, as `me` sees it (1 friends, 2 asked, 3 asked by the other).
		static void Befriend(Servers.Account me, Servers.Account other, long state)
		{
			me.friends[other.UserNo] = state;
			other.friends[me.UserNo] = state == 1 ? 1 : 5 - state;
		}

		// The friend screen opened from the lobby, on its friend list.
		static FriendUIManager OpenFriends()
		{
			ClickLobbyButton(Define.LobbyAction.FriendOpen);
			FriendUIManager screen = Object.FindObjectOfType<FriendUIManager>();
			Assert.True(screen.gameObject.activeInHierarchy);
			return screen;
		}

		// The sub-panel's tab clicked.
		static void Tab(FriendUIManager screen, string name)
		{
			Click(screen.buttonHolder.transform.Find(name).gameObject);
		}

		// The nodes of a list, in the grid's order (active ones only).
		static T[] Nodes<T>(Component panel) where T : FriendWidget
		{
			return panel.GetComponentsInChildren<T>().OrderBy(n => -n.transform.localPosition.y).ThenBy(n => n.transform.localPosition.x).ToArray();
		}

		static T Node<T>(Component panel, string nickname) where T : FriendWidget
		{
			return Nodes<T>(panel).Single(n => n.accountName.text == nickname);
		}

		// The confirm box answered yes; until every request has its reply.
		static void Confirm()
		{
			Assert.True(Until(() => Boxes().Length == 1));
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => Boxes().Length == 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		// How many requests of that type the server has answered since the start.
		int Requests(int type)
		{
			return Logged().Split('\n').Count(l => l.StartsWith("[game] " + type + " "));
		}

		[Fact]
		public void TheFriendListShowsFriendsAndSentRequestsAndTheLobbyBadgeTellsOfIncomingOnes()
		{
			StartUpToTheRefusal();
			Servers.Account me = Veteran();
			Befriend(me, Other("Alice", 5), 1);
			Befriend(me, Other("Bob", 2), 1);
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
			Assert.Equal(new[] { false, false, true }, nodes.Select(n => n.requesting.activeSelf));
			Assert.Equal(new[] { true, true, false }, nodes.Select(n => n.mitronButton.activeSelf));
			Assert.Equal("3 / " + Bag.Friend.Inst.Capacity, list.friendCountLabel.text);
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/01Lobby/06Friend", Logged());
			Assert.Empty(Host.Exceptions);
		}
	}
}
