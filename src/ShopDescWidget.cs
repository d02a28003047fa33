/*
 * Item widget for a shop entry: shows the shop flyweight's image, name and one price, cash when
 * PriceCash is nonzero and mito otherwise.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShopDescWidget : ItemWidget
	{
		public UILabel	itemName	= null;
		public DCPrice	mitoPrice	= null;
		public DCPrice	cashPrice	= null;

		protected override void _Awake ()
		{
			Evaluation.ASSERT(itemName);
			Evaluation.ASSERT(mitoPrice);
			Evaluation.ASSERT(cashPrice);
		}

		public override void Init ()
		{
			base.Init ();
			
			itemName.text = string.Empty;
		}

		public override void Open (IContent icontent)
		{
			// The content is stored even when null; null content leaves the widget's active state
			// unchanged.
			iContent = icontent;
			
			if(iContent == null)
				return;

			gameObject.SetActive(true);
			
			RALNEZO.Content.Flyweight.Shop flyweight = icontent as RALNEZO.Content.Flyweight.Shop;

			// Content that is not a Shop flyweight leaves the widget active but unfilled.
			if(flyweight == null)
				return;

			icon.spriteName		= flyweight.ItemIamge;
			// The object takes the shop ID as its name.
			gameObject.name		= flyweight.ID;

			itemName.text = flyweight.ShopName;
			
			if(flyweight.PriceCash != 0)
			{
				mitoPrice.SetActive(false);
				cashPrice.SetActive(true);
				
				cashPrice.SetPrice(flyweight.PriceCash);
			}
			else
			{
				cashPrice.SetActive(false);
				mitoPrice.SetActive(true);
				
				mitoPrice.SetPrice(flyweight.PriceMito);
			}
		}
	}
}
