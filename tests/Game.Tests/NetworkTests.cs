using System.Linq;
using RALNEZO;
using UnityEngine;
using Xunit;
using FSM = RALNEZO.FSM;

namespace Game.Tests
{
	// Jobs 4-10: sign-in, connect, login, nickname, the lobby's initial data, a dropped connection, errors.
	public class NetworkTests : GameTest
	{
		readonly Servers.GameServer server = new Servers.GameServer(0);

		public NetworkTests()
		{
			server.Start();
		}

		public override void Dispose()
		{
			base.Dispose();
			server.Stop();
		}

		// The start up to the licence refusal, then the state machine moved on as Launcher would.
		void StartBehindTheLicenceCheck(System.Func<IFSM> next)
		{
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			BinaryProperty.gameServer = "http://127.0.0.1:" + server.Port;
			IFSM.ChangeTo(next());
		}

		[Fact]
		public void ANewAccountSignsInAndIsAskedForANickname()
		{
			StartBehindTheLicenceCheck(() => FSM.StartNet.Inst);
			Assert.True(Until(() => IFSM.current == FSM.UCB.WaitNickname.Inst, 20));
		}
	}
}
