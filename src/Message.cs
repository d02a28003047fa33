/*
 * Rebuilds the local message box from the list response and notifies MessageList listeners.
 * ModifyMessageboxRes is also registered and routed here, but its handler only checks errorcode;
 * the item side of that response is applied by the Item receiver.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;
using Json = Facebook.MiniJSON.Json;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;
using Convert = System.Convert;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Helper;

using Bag = RALNEZO.Content.Instance.Bag;

namespace RALNEZO
{
	namespace Network
	{
		namespace Receiver
		{
			public class Message : MonoSingletonUndyingPassive<Network.Receiver.Message>
				, EventManager.IHandler
			{
				public Message()
				{}

				void Start()
				{
					ListMessageboxRes.Register(this);
					ModifyMessageboxRes.Register(this);
				}

				void OnDestroy()
				{
					ListMessageboxRes.Unregister(this);
					ModifyMessageboxRes.Unregister(this);
				}

				public void OnEvent(IEvent iEvent)
				{
					if(iEvent is ListMessageboxRes)
						this.OnPacket(iEvent as ListMessageboxRes);
					else
					if(iEvent is ModifyMessageboxRes)
						this.OnPacket(iEvent as ModifyMessageboxRes);
				}

				private void OnPacket(ListMessageboxRes packet)
				{
					if(packet.errorcode != 0L)
						return;

					RALNEZO.Content.Instance.Bag.Message	messageBox = RALNEZO.Content.Instance.Bag.Message.Inst;

					// Clearing first makes each list response replace the whole message box; an
					// empty msg list leaves it empty and still sends the notification.
					messageBox.Clear();

					foreach(ListMessageboxRes.Msg item in packet.msg)
					{
						RALNEZO.Content.Instance.Message	message = new RALNEZO.Content.Instance.Message(item);
						messageBox.Add(message);
					}

					Proxy.NotifyContentChanged(Define.Contents.MessageList, messageBox, packet);
				}

				private void OnPacket(ModifyMessageboxRes packet)
				{
					if(packet.errorcode != 0L)
						return;
				}
			}

		}// namespace Receiver
	}
}
