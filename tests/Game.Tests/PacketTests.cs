using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Replies from the game server reach their receivers as their packet classes (the schema registry maps
	// each type number to its class), and error codes go through Proxy.CheckAndShowError (its boxes and the
	// silent -18: NetworkTests).
	public class PacketTests : GameTest
	{
		[Fact]
		public void AReplyReachesItsReceiverAsItsPacketClassWithItsFields()
		{
			ReachNicknamePrompt();

			Receive(@"{""type"":162,""errorcode"":0,""context"":-1,""character"":[{""id"":""ch_miki"",""level"":3,""exp"":40}]}");
			Receive(@"{""type"":132,""errorcode"":0,""context"":-1,""time"":1700000000,""info"":{""curcharacter"":""ch_miki"",
				""gold"":1200,""diamond"":7,""stamina"":4,""inven_size_add_cash"":5,""inven_size_add_mito"":2}}");

			Assert.Equal("ch_miki", MyAccount.Inst.character.stock.ID);
			Assert.Equal(3, MyAccount.Inst.character.stock.level);
			Assert.Equal(1200L, MyAccount.Inst.stock.mito);
			Assert.Equal(7L, MyAccount.Inst.stock.cash);
			Assert.Equal(37, RALNEZO.Content.Instance.Bag.Item.Inst.Capacity);
		}

		[Fact]
		public void ErrorCodeMinus13SwapsTheUserIdWithTheSavedOneWithoutABox()
		{
			ReachNicknamePrompt();
			int before = Boxes().Length;
			PlayerPrefs.SetString("userid.old", "old-user");
			string current = Zenbeto.Network.Manager.INST.userID;

			Receive(@"{""type"":172,""errorcode"":-13,""context"":-1}");

			Assert.Equal("old-user", Zenbeto.Network.Manager.INST.userID);
			Assert.Equal(current, PlayerPrefs.GetString("userid.old"));
			Assert.Equal(before, Boxes().Length);
		}
	}
}
