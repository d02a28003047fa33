/*
 * Coupon popup style that ignores the options and puts fixed prompt text into the description and
 * input labels.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class PopupCoupon : DCPopupStyle {
		public override Define.Contents Content { get { return Define.Contents.CouponCode; } }
		
		public override void SetOption (DCPopup.Optionable option) {
			descLabel.text = "Input your coupon code correctly.";
			inputText.text = "Input here";
		}
	}
}
