/*
 * Extends the shared FriendWidget row with a delete button, a send button (mitronButton) and a
 * pending-request marker. Each button asks for confirmation in a message box before it sends a
 * packet. When a SendMessageboxRes arrives for this row's friend, the stored send time is updated
 * and the send button is hidden.
 */
using UnityEngine;

using RALNEZO;

namespace RALNEZO
{
	public class FriendNode : FriendWidget
	{
		public GameObject delButton;
		public GameObject mitronButton;
		
		public GameObject requesting; // 수락대기중
		
		public delegate void ScrollviewRefresh ();
		public ScrollviewRefresh refresh;
		
		#region Monobehaviour
		protected override void _OnAwake ()
		{
			Evaluation.ASSERT(delButton);
			Evaluation.ASSERT(mitronButton);
			Evaluation.ASSERT(requesting);
			
			UIEventListener.Get(delButton).onClick += ClickDeleteButton;
			UIEventListener.Get(mitronButton).onClick += ClickMitronButton;
			RALNEZO.SendMessageboxRes.Register(this);
		}
		
		protected override void _OnDestroy ()
		{
			UIEventListener.Get(delButton).onClick -= ClickDeleteButton;
			UIEventListener.Get(mitronButton).onClick -= ClickMitronButton;
			
			delButton = null;
			mitronButton = null;
			
			RALNEZO.SendMessageboxRes.Unregister(this);
		}
		#endregion
		
		public override void Open (IContent _iContent, System.DateTime now)
		{
			base.Open (_iContent, now);
			
			RALNEZO.Content.Instance.OtherAccount account = _iContent as RALNEZO.Content.Instance.OtherAccount;
			// The send button shows only for state 1 accounts where CanISendMitron allows it at
			// now. Any other state shows the pending marker instead.
			mitronButton.SetActive (account.CanISendMitron (now) && account.stock.state == 1);
			// Send friend ship 버튼
			requesting.SetActive(!(account.stock.state == 1)); // 요청 대기중 메세지
			// request wait
		}

		#region IHandler implementation
		public override void OnEvent (IEvent iEvent)
		{
			base.OnEvent (iEvent);
			if (iEvent is SendMessageboxRes) {
				SendMessageboxRes response = iEvent as SendMessageboxRes;
				// Every row receives every SendMessageboxRes. Comparing the request's FriendUserNo
				// with this row's GID picks out the one row that sent it.
				RALNEZO.SendMessageboxReq request = response.trigger as RALNEZO.SendMessageboxReq;
				if (request == null) {
					return;
				}

				RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
				if (request.FriendUserNo == account.stock.GID) {
					RALNEZO.Content.Instance.OtherAccount.Stock stock = account.stock;
					// Records the current server time in milliseconds as staminaDate and writes
					// the stock back to the account.
					stock.staminaDate = Singleton<DCTime>.Inst.Time2ServerMilisec (System.DateTime.Now);
					account.stock = stock;
					mitronButton.SetActive (false);
				}
			}
		}
		#endregion
		
		public void ClickMitronButton (GameObject go)
		{
			Content.Instance.Localize localize = Content.Flyweight.Localize.POOL.Create("are_you_sure_want_to_send");
			// Only confirming runs SendMitron. Cancelling runs the empty callback, so nothing is
			// sent.
			MessageBox.Open ("DC_Mobile", localize.ToString (), SendMitron, () => {
			}, MessageBox.Type.Message);
		}
		
		public void SendMitron ()
		{
			RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
			SendMessageboxReq send = SendMessageboxReq.Instance ();
			send.FriendUserNo = account.stock.GID;
			send.msgtype = 0;
			RALNEZO.Network.Proxy.Send (send);
		}
		
		public void ClickDeleteButton (GameObject go)
		{
			Content.Instance.Localize localize = Content.Flyweight.Localize.POOL.Create("are_you_sure_want_to_remove");
			// Confirming runs RemoveFriendReq. The reply reaches FriendListPanel, which removes
			// the row.
			MessageBox.Open ("DC_Mobile", localize.ToString (), RemoveFriendReq, () => {
			}, MessageBox.Type.Message);
		}
		
		public void RemoveFriendReq ()
		{
			RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
			if (account == null) {
				return;
			}
			
			ModifyFriendReq packet = ModifyFriendReq.Instance ();
			packet.userno = account.stock.GID;
			packet.operation = 5; // remove friend
			RALNEZO.Network.Proxy.Send (packet);
		}
	}
}
