/*
 * Start, OnDestroy and OnEvent all have empty bodies, so this receiver registers for no response
 * types and any event passed to it changes nothing.
 */
using UnityEngine;

using PlayerPrefs = UnityEngine.PlayerPrefs;
using Json = Facebook.MiniJSON.Json;
using RALNEZO.Content.Flyweight;
using Convert = System.Convert;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Helper;

using Bag = RALNEZO.Content.Instance.Bag;
using ItemStock = RALNEZO.Content.Instance.Item.Stock;

namespace RALNEZO
{
	namespace Network
	{
		namespace Receiver
		{
			public class Quest : MonoSingletonUndyingPassive<Network.Receiver.Quest>
				, EventManager.IHandler
			{
				public Quest()
				{}

				void Start()
				{
				}

				void OnDestroy()
				{
				}

				public void OnEvent(IEvent iEvent)
				{
				}
			}
		}
	}
}
