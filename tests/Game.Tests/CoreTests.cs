using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RALNEZO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The rules of the core classes that every job rests on: events and message boxes.
	public class CoreTests : GameTest
	{
		class Handler : EventManager.IHandler
		{
			public readonly List<string> seen = new List<string>();

			public void OnEvent(EventManager.IEvent iEvent)
			{
				SendPacketEvent packet = (SendPacketEvent)iEvent;
				seen.Add(packet.type + ":" + packet.json["nickname"]);
			}
		}

		[Fact]
		public void AnEventReachesItsHandlersUntilTheyUnregisterAndIsPooled()
		{
			Handler first = new Handler(), second = new Handler();
			SendPacketEvent.Register(first);
			SendPacketEvent.Register(second);

			SendPacketEvent evt = SendPacketEvent.Instance();
			evt.type = 115;
			evt.json = new JObject { ["nickname"] = "driver" };
			evt.Execute();

			SendPacketEvent.Unregister(first);
			SendPacketEvent reused = SendPacketEvent.Instance();
			reused.type = 131;
			reused.json = new JObject { ["nickname"] = "other" };
			reused.Execute();

			Assert.Equal(new[] { "115:driver" }, first.seen);
			Assert.Equal(new[] { "115:driver", "131:other" }, second.seen);
			// Execute hands the instance back to its pool, reset, and Instance gives it out again.
			Assert.Same(evt, reused);
			Assert.Equal(-1, SendPacketEvent.Instance().type);
		}

		[Fact]
		public void AMessageBoxRunsTheCallbackOfTheButtonClickedAndCloses()
		{
			List<string> answers = new List<string>();
			MessageBox.Open("Title", "Sure?", "Yes", "No", () => answers.Add("yes"), () => answers.Add("no"), MessageBox.Type.Warning);
			MessageBox.Open("Title", "Done", () => answers.Add("ok"));
			Host.Frame();
			Assert.Equal(2, MessageBox.Count);
			MessageBox[] boxes = Boxes();
			Assert.Equal(Color.red, boxes[0].title.color);
			Assert.False(boxes[1].noButton.activeSelf);

			Click(boxes[0].noButton);
			Host.Frames(2);
			// The back key answers the newest box with its only button.
			CommonEvent back = CommonEvent.Instance();
			back.key = "CloseMB";
			back.Execute();
			Host.Frames(2);

			Assert.Equal(new[] { "no", "ok" }, answers);
			Assert.Equal(0, MessageBox.Count);
			Assert.Empty(Boxes());
		}
	}
}
