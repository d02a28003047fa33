/*
 * Fills a gauge from the player's friend points and, once the gauge reaches 100, lets a click open
 * a gift box paid for with those points. The gauge is recomputed on every MyAccount content
 * change. From the purchase reply, the first reward entry is parsed from JSON into a type, an icon
 * or id, and an amount, which FriendShipGiftBox displays.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using RALNEZO;

namespace RALNEZO
{
	public class FriendShipGift : MonoBehaviour, EventManager.IHandler
	{
		public UISprite sliderSprite;
		public UILabel label;

		private BoxCollider boxColl;

		void Awake()
		{
			boxColl = GetComponent<BoxCollider>();
			Evaluation.ASSERT(boxColl);
			Evaluation.ASSERT(this.label);
			Evaluation.ASSERT(this.sliderSprite);

			RALNEZO.ContentChanged.Register(this);
			BuyFriendPointItemRes.Register(this);

			PointChecker();
		}

		void OnDestroy()
		{
			RALNEZO.ContentChanged.Unregister(this);
			BuyFriendPointItemRes.Unregister(this);

			this.boxColl = null;
			this.label = null;
			this.sliderSprite = null;
		}

		#region IHandler implementation

		public void OnEvent (IEvent iEvent)
		{
			if (typeof(ContentChanged) == iEvent.GetType()) {
				ContentChanged evt = iEvent as ContentChanged;
				if(evt.contents != Define.Contents.MyAccount) {
					return;
				}

				PointChecker();
			} else if(typeof(BuyFriendPointItemRes) == iEvent.GetType()){
				ResPacket(iEvent as BuyFriendPointItemRes);
			}
		}

		#endregion

		#region UI Trigger Function
		private void OnClick()
		{
			Content.Instance.Localize localize = Content.Flyweight.Localize.POOL.Create ("do_you_want_open_the_giftBox");
			MessageBox.Open ("DC_Mobile", localize.ToString (), OpenGiftBox, MessageBox.Type.Message);	
		}
		#endregion

		void OpenGiftBox()
		{
			RALNEZO.Network.Proxy.Send(BuyFriendPointItemReq.Instance());
		}

		void ResPacket(BuyFriendPointItemRes packet)
		{
			// A non-zero error code shows nothing.
			if(packet.errorcode != 0) {
				return;
			}

			// Only the first item's rewardstr is read, and it must contain a rewardtype key.
			Dictionary<string, object> js = JsonWrapper.Deserialize<Dictionary<string, object>>(packet.item[0].rewardstr);
			object typeObj;
			if(!js.TryGetValue("rewardtype", out typeObj)) {
				Evaluation.ASSERT(false, "BuyFriendPointItemRes check..");
				return;
			}

			int type = Convert.ToInt32(typeObj); // 종류 0:체력, 1:아이템, 2:차량, 3:미트론, 4:캐쉬
			string value = string.Empty;
			int stack = 0;
			if(type == 0) {
				Evaluation.ASSERT(js["stamina"]);
				value = "03BigIcon_Life";
				stack = Convert.ToInt32(js["stamina"]);
			} else if(type == 1) {
				Evaluation.ASSERT(js["id"]);
				Evaluation.ASSERT(js["stack"]);
				value = Convert.ToString(js["id"]);
				stack = Convert.ToInt32(js["stack"]);
				// Item rewards also send a UserItemReq, and vehicle rewards a ListCarReq, so those
				// lists are fetched again.
				RALNEZO.Network.Proxy.Send(UserItemReq.Instance());
			} else if(type == 2) {
				Evaluation.ASSERT(js["id"]);
				Evaluation.ASSERT(js["level"]);
				value = Convert.ToString(js["id"]);
				// For vehicles, the level fills the amount slot.
				stack = Convert.ToInt32(js["level"]);
				RALNEZO.Network.Proxy.Send(ListCarReq.Instance());
			} else if(type == 3) {
				Evaluation.ASSERT(js["mito"]);
				value = "02BigIcon_Mito";
				stack = Convert.ToInt32(js["mito"]);
			} else if(type == 4) {
				Evaluation.ASSERT(js["cash"]);
				value = "01BigIcon_Cash";
				stack = Convert.ToInt32(js["cash"]);
			} else {
				Evaluation.ASSERT(false, "BuyFriendPointItemRes Unknown type");
				return;
			}

			FriendShipGiftBox.Inst.Open(type, value, stack);
		}

		void PointChecker()
		{
			int point = (int)Content.Instance.MyAccount.Inst.stock.friendpoint;
			// Example: 150 points becomes 100, showing "100%", a full fill and an enabled
			// collider. 40 points shows "40%" and a fill of 0.4 with the collider off, so the box
			// can't be clicked.
			point = Mathf.Min(point, 100);

			label.text = point+"%";
			sliderSprite.fillAmount = point/100F;
			boxColl.enabled = 100<=point;
		}
	}
}
