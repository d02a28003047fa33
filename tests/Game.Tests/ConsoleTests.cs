using System.Linq;
using Newtonsoft.Json.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// The developer consoles, reached through "dcmd:" lines of the lobby chat (jobs 72, 73).
	public class ConsoleTests : GameTest
	{
		// A line the player said in the lobby chat, as the game server's relay hands it back: a ChatRes under the
		// player's own nickname.
		void Say(string line)
		{
			server.Push(new JObject { ["type"] = 404, ["nickname"] = MyAccount.Inst.stock.nickName, ["chattext"] = line });
		}

		static bool Printed(string text)
		{
			return Logged().Contains(text);
		}

		// Job 72: admin /addmito, /addcash, /addstamina, /userstamina, /getitem change the account on the server;
		// mito and cash at once on the client too, the rest with the UserInfoRes that follows.
		[Fact]
		public void AdminCommandsChangeTheAccount()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();

			Say("dcmd:admin /addmito 100");
			Assert.True(Until(() => MyAccount.Inst.stock.mito == 1334 && Printed("[COMMAND] admin OK")));
			Say("dcmd:admin /addcash 4");
			Say("dcmd:admin /addstamina 2");
			Say("dcmd:admin /getitem I_cs_turbo 2");
			Assert.True(Until(() => MyAccount.Inst.stock.stamina == 6 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Say("dcmd:admin /userstamina 9");
			Assert.True(Until(() => MyAccount.Inst.stock.stamina == 9 && Zenbeto.Network.Manager.INST.isQueueEmpty));

			Assert.Equal(1334, a.gold);
			Assert.Equal(60, a.diamond);
			Assert.Equal(60, MyAccount.Inst.stock.cash);
			Assert.Equal(9, a.stamina);
			Assert.Equal(5, a.items.Where(i => i.id == "I_cs_turbo").Sum(i => i.stack));
			Assert.Empty(Boxes());
			Assert.Empty(Host.Exceptions);
		}

		// The admin's mistakes: a missing count sends nothing; a command the server does not carry out (/dbquery)
		// is refused (-4, which the game answers with its quit box); another player's "dcmd:" line is only chat.
		[Fact]
		public void AdminMistakesAndOthersLines()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();

			Say("dcmd:admin /addmito");
			Assert.True(Until(() => Printed("[COMMAND] admin FAILED Invalid Arguments")));

			server.Push(new JObject { ["type"] = 404, ["nickname"] = "Somebody", ["chattext"] = "dcmd:admin /addmito 100" });
			Say("dcmd:admin /dbquery update user set gold 0");
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Invalid request : -4 \nApp will be quit.", Boxes().Single().message.text);
			Assert.Equal(1234, a.gold);
			Assert.Equal(1234, MyAccount.Inst.stock.mito);
			Assert.Empty(Host.Exceptions);
		}

		// Job 73: CheatChat's uiCamera and message, CmdFBAPI's api, CmdTest's merge and boost; a word no command
		// takes goes out as a ConsoleEvent and changes nothing.
		[Fact]
		public void OtherConsoleCommands()
		{
			EnterTheLobbyAsVeteran();
			UICamera camera = Object.FindObjectOfType<UICamera>();

			Say("dcmd:uiCamera drag 12");
			Say("dcmd:uiCamera tap 7");
			Say("dcmd:api me/apprequests");
			Say("dcmd:test merge 2");
			Say("dcmd:test boost off");
			Say("dcmd:test boost on");
			Say("dcmd:nosuchword 1");
			Say("dcmd:message Hello");
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Hello", Boxes().Single().message.text);
			Assert.Equal(12f, camera.touchDragThreshold);
			Assert.Equal(7f, camera.touchClickThreshold);
			Assert.True(Printed("[COMMAND] api OK"));
			Assert.False(Pref.Inst.debug.enableTraffic);
			Assert.Equal(100, Pref.Inst.cellCombine.minStraightCount);
			Assert.True(Printed("[COMMAND] test OK"));
			Assert.True(Printed("[COMMAND] test FAILED Invalid Arguments"));
			Assert.True(Printed("[COMMAND] nosuchword 1"));
			Assert.Empty(Host.Exceptions);
		}
	}
}
