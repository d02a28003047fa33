/*
 * Shows one mailbox message row. Open stores any IContent, but it only fills the row when that
 * content is a Message. It then sets the local received date, the text, the sender and a gift
 * preview from the message's stock, and shows the take button unless the message is read. TakeItem
 * sends a ModifyMessageboxReq with state 0 for the bound message's GID. Sorter orders row
 * transforms by message state, then by received time, then by GID. Init blanks the labels and
 * hides the row before reuse.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Network;
using DateTime = System.DateTime;
using Message = RALNEZO.Content.Instance.Message;

namespace RALNEZO
{
public class MessageNode : MonoBehaviour
{
		IContent iContent;
		DateTime receivedTime;
		bool isRead;
		/// <summary>
		/// Yields 0 when nothing is bound or the bound content is not a Message.
		/// </summary>
		public long GID
		{
				get
				{
						if (null == iContent as Content.Instance.Message)
								return 0;
			
						return (iContent as Content.Instance.Message).stock.GID;
				}
		} 
		public DateTime ReciveTime
		{
				get { return receivedTime; }
		} 
		public bool IsRead
		{
				get { return isRead; }
		} 

		public GameObject takeItButton;
		public UILabel senderName;
		public UISprite senderIcon;
		public UILabel messageLabel;
		public UILabel dateLabel;
		public GameObject itemRoot;
		public UILabel itemName;
		public UISprite itemIcon;
		public GameObject vehicleRoot;
		public UILabel vehicleName;
		public UITexture vehicleIcon;
		public UISprite vehicleGradeIcon;
	
		void Awake ()
		{
				Evaluation.ASSERT (senderName);
				Evaluation.ASSERT (senderIcon);
				Evaluation.ASSERT (takeItButton);
				Evaluation.ASSERT (messageLabel);
				Evaluation.ASSERT (dateLabel);
				Evaluation.ASSERT (itemName);
				Evaluation.ASSERT (itemIcon);
				// OnDestroy removes this same handler from the take button's listener, pairing
				// with this subscription.
				UIEventListener.Get (takeItButton).onClick += TakeItem;
		}

		void OnDestroy ()
		{
				UIEventListener.Get (takeItButton).onClick -= TakeItem;
		}

		public void Init ()
		{
				iContent = null;
				senderName.text = string.Empty;
				senderIcon.spriteName = string.Empty;
				itemName.text = string.Empty;
				itemIcon.spriteName = string.Empty;
				dateLabel.text = string.Empty;
				messageLabel.text = string.Empty;
		
				// Init does not reset receivedTime, isRead or the gift roots; Open or SetGiftInfo
				// overwrite them when the row is filled again.
				SetActive (false);
		}
		
		public void SetActive (bool active)
		{
				gameObject.SetActive (active);
		}

		public void Open (IContent _iContent)
		{
				iContent = _iContent;
				Content.Instance.Message resContent = iContent as Content.Instance.Message;
				// Non-message content is still stored in iContent, but the row's visibility and
				// labels stay as they were.
				if (null == resContent)
						return;
		
				Content.Instance.Message.Stock stock = resContent.stock;
		
				SetActive (true);

				// The stock time is in server milliseconds. It is converted to a local DateTime,
				// which is also exposed through ReciveTime.
				receivedTime = DCTime.Inst.ServerMilisec2Local (stock.receivedTime);
				dateLabel.text = receivedTime.ToShortDateString ();
				messageLabel.text = stock.msgText;
		
				senderIcon.spriteName = "00List_GM";				
				senderName.text = stock.senderName;

				SetGiftInfo (stock.gift);
		
				// Only msgState 3 counts as read, and the take button is shown for every other
				// state.
				isRead = (3 == stock.msgState) ? true : false;
				takeItButton.SetActive (!isRead);
		}

		void SetGiftInfo (Gift gift)
		{
				// Both roots are hidden first, so at most one of them ends up shown. If a Vehicle
				// or Item id is missing from its pool, the method returns with both roots hidden.
				itemRoot.gameObject.SetActive (false);
				vehicleRoot.gameObject.SetActive (false);

				switch (gift.content) {
				case Define.Contents.Vehicle:
						Content.Flyweight.Vehicle vehicle = null;
						if (false == Content.Flyweight.Vehicle.POOL.Get (gift.id, out vehicle))
								return;
				
						vehicleRoot.gameObject.SetActive (true);
				
						vehicleName.text = vehicle.Name;
						Utility.VehicleIconAssetLoadAsync (vehicle.ID, vehicleIcon, Color.white, null);
						if (null != vehicleGradeIcon)
								vehicleGradeIcon.spriteName = Utility.GetVehicleGradeIconName (gift.value, true);

						break;
				case Define.Contents.Item:
						Content.Flyweight.Item item = null;
						if (false == Content.Flyweight.Item.POOL.Get (gift.id, out item))
								return;
				
						itemRoot.gameObject.SetActive (true);
				
						// For items, gift.value is the count, shown after the name with thousand
						// formatting through intEx.Thousand.
						itemName.text = item.Name + " x" + intEx.Thousand (gift.value);
						itemIcon.spriteName = item.ID;
						break;
				case Define.Contents.Stamina:
						itemRoot.gameObject.SetActive (true);
						itemName.text = intEx.Thousand (gift.value);
						itemIcon.spriteName = "03BigIcon_Life";
						break;
				case Define.Contents.Cash:
						itemRoot.gameObject.SetActive (true);
						itemName.text = intEx.Thousand (gift.value);
						itemIcon.spriteName = "01BigIcon_Cash";
						break;
				case Define.Contents.Mito:
						itemRoot.gameObject.SetActive (true);
						itemName.text = intEx.Thousand(gift.value);
						itemIcon.spriteName = "02BigIcon_Mito";
						break;
				default:
						// Unknown content writes its id into itemName, but itemRoot stays hidden.
						itemName.text = gift.id;
						break;
				}
		}

		public void TakeItem (GameObject go)
		{
				Content.Instance.Message resContent = iContent as Content.Instance.Message;
		
				ModifyMessageboxReq req = ModifyMessageboxReq.Instance ();
				req.gid = resContent.stock.GID;
				// The message is identified by its GID, and the request asks for state 0.
				req.msgstate = 0;
				Proxy.Send (req);
		}
		
		/// <summary>
		/// Both transforms must carry a MessageNode bound to a Message. A lower msgState sorts
		/// first. With equal states, the later receivedTime sorts first, so 200 comes before 100.
		/// Ties are then broken by the lower GID.
		/// </summary>
		public static int Sorter (Transform a, Transform b)
		{
				Content.Instance.Message aa = a.GetComponent<MessageNode> ().iContent as Content.Instance.Message;
				Content.Instance.Message bb = b.GetComponent<MessageNode> ().iContent as Content.Instance.Message;

				if (aa.stock.msgState < bb.stock.msgState)
						return -1;
				else if (aa.stock.msgState > bb.stock.msgState)
						return 1;
		
				if (aa.stock.receivedTime < bb.stock.receivedTime)
						return 1;
				else if (aa.stock.receivedTime > bb.stock.receivedTime)
						return -1;
		
				if (aa.stock.GID < bb.stock.GID)
						return -1;
				else if (aa.stock.GID > bb.stock.GID)
						return 1;

				return 0;
		}
}
}
