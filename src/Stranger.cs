/*
 * Stores nickname search results in the stranger bag and picks a path by result count. No results
 * clears searched and opens a not_found message box, one result sets searched without touching the
 * list, and several results clear searched and rebuild the list. Unlike the other receivers it
 * acts without checking errorcode.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;
using Json = Facebook.MiniJSON.Json;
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
			public class Stranger : MonoSingletonUndyingPassive<Network.Receiver.Stranger>
				, EventManager.IHandler
			{
				public Stranger()
				{}

				void Start()
				{
					FindNicknameRes.Register(this);
				}

				void OnDestroy()
				{
					FindNicknameRes.Unregister(this);
				}

				public void OnEvent(IEvent iEvent)
				{
					if(iEvent is FindNicknameRes)
						this.OnPacket(iEvent as FindNicknameRes);
				}

				private void OnPacket(FindNicknameRes packet)
				{
					RALNEZO.Content.Instance.Bag.Stranger	strangers = RALNEZO.Content.Instance.Bag.Stranger.Inst;

					if(packet.user == null || packet.user.Count == 0)
					{
						strangers.searched = null;

						RALNEZO.Content.Instance.Localize	format = RALNEZO.Content.Flyweight.Localize.POOL.Create("not_found");
						MessageBox.Open("DC_Mobile", format.ToString(), global::MessageBox.Type.Message);

						// This Stranger notification carries null as its content, so listeners
						// must accept a null value.
						Proxy.NotifyContentChanged(Define.Contents.Stranger, strangers.searched, packet);
					}
					else if(packet.user.Count == 1)
					{
						strangers.searched = new OtherAccount(packet.user[0]);
						Proxy.NotifyContentChanged(Define.Contents.Stranger, strangers.searched, packet);
					}
					else
					{
						// searched is nulled for multiple results so an earlier single match does
						// not remain beside the rebuilt list; the list is cleared only in this
						// branch.
						strangers.searched = null;
						strangers.Clear();

						foreach(FindNicknameRes.User stranger in packet.user)
							strangers.Add(new OtherAccount(stranger));

						Proxy.NotifyContentChanged(Define.Contents.StrangerList, strangers, packet);
					}
				}
			}

		}// namespace Receiver
	}
}
