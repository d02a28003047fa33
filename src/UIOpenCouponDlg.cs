/*
 * Opens the coupon popup on click. Its callback reads the typed code from DCPopup.Inst and sends
 * it in a promotion-code request, logging any exception instead of throwing it.
 */
using UnityEngine;

namespace RALNEZO {
public class UIOpenCouponDlg : MonoBehaviour {

	public void OnClick() {
		DCPopup.Create(Define.Contents.CouponCode, SendCouponCode, new DCPopup.Optionable());
	}

	private void SendCouponCode() {
		try {
			string promotionCode = DCPopup.Inst.Get;
			UsePromotionCodeReq packet = UsePromotionCodeReq.Instance();
			packet.promotioncode = promotionCode;
			RALNEZO.Network.Proxy.Send(packet);
		} catch (System.Exception e) {
			Dev.Log.Error(e.ToString());
		}
	}
}
}
