/*
 * Shows a shop entry's price and an abbreviated amount. On click, it asks for confirmation and
 * then sends a text command through Proxy to add that amount of Mito or coin. Both the confirm and
 * cancel callbacks clear the selection highlight. Clicks do nothing while the debug variables
 * contain the key "DisableCoinShop".
 */
using System;
using UnityEngine;
using RALNEZO.Content.Flyweight;
using RALNEZO.Network;

namespace RALNEZO
{
	public class BuyCashButton : MonoBehaviour
	{
		public bool isMito;
		
		public int amount = 1;
		public int price = 1;
		
		public UILabel lbPrice;
		public UILabel lbAmount;
		
		public UISprite selectImage;
		
		public UISprite eventTagImage;
		
		private void Start()
		{
			Evaluation.ASSERT(lbPrice);		
			Evaluation.ASSERT(lbAmount);
			
			Evaluation.ASSERT(selectImage);
			
			Evaluation.ASSERT(eventTagImage);
			
			selectImage.enabled = false;
			
			eventTagImage.enabled = false;
			
			// A price of zero shows the word FREE instead of a number.
			lbPrice.text = price == 0 ? "FREE" : price.Thousand();
			
			string amt = string.Empty;

			// Only amounts from 100000 up are scaled. For example, 150000 becomes 150.0 with a K
			// suffix, 2500000 becomes 2.5 with an M suffix, and 50000 is formatted unscaled.
			if(1000000 <= amount)
			{
				amt = (amount / 1000000.0).Thousand() + "M";		
			}
			else if(100000 <= amount)
			{
				amt = (amount / 1000.0).Thousand() + "K";
			}
			else
			{
				amt = amount.Thousand();
			}
			
			lbAmount.text = string.Format("{0} {1}", amt, isMito? "Mito" : "Coin");
		}
		
		public void OnClick()
		{	
			if (BinaryProperty.debugVars.ContainsKey("DisableCoinShop"))
				return;
			
			// The highlight stays on while the dialog is open and is turned off by either dialog
			// callback.
			selectImage.enabled = true;
			
			if(isMito)
				BuyMito();
			else
				BuyCash();
		}
		
		private void BuyMito()
		{
			string txt = Content.Flyweight.Localize.POOL.Create("sure_you_want_to_mito").ToString();
			
			MessageBox.Open("DC_Mobile", txt, () => {
				GeneralCmdReq req = GeneralCmdReq.Instance();
				// The command text is the command name and the amount separated by a space.
				req.cmd = string.Format("{0} {1}", "/addmito", amount);
				Proxy.Send(req);
				selectImage.enabled = false;
			}, () => {
				selectImage.enabled = false;
			}, MessageBox.Type.Message);			
		}
		
		private void BuyCash()
		{
			string txt = Content.Flyweight.Localize.POOL.Create("sure_you_want_to_cash").ToString();
		
			MessageBox.Open("DC_Mobile", txt, () => {
				GeneralCmdReq req = GeneralCmdReq.Instance();
				req.cmd = string.Format("{0} {1}", "/addcash", amount);
				Proxy.Send(req);
				selectImage.enabled = false;
			}, () => {
				selectImage.enabled = false;
			}, MessageBox.Type.Message);
		}
	}
}
