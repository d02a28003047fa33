/*
 * Item popup style that sets up a buy view for shop products and a sell view for items. It chooses
 * between them by the exact runtime type of the content.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class PopupItem : DCPopupStyle {
		
		public override Define.Contents Content { get { return Define.Contents.Item; } }

		override public void SetOption(DCPopup.Optionable option) {
				base.SetOption(option);
				// These are exact type comparisons, so subclasses do not match. Content of any
				// other type leaves the popup fields as they were.
				if (typeof(RALNEZO.Content.Flyweight.Shop) == option.iContent.GetType()) {
						RALNEZO.Content.Flyweight.Shop shopProduct = option.iContent as RALNEZO.Content.Flyweight.Shop;
						BuyItem(shopProduct);
				}
				else if (typeof(RALNEZO.Content.Flyweight.Item) == option.iContent.GetType()) {
						RALNEZO.Content.Flyweight.Item flyweight = option.iContent as RALNEZO.Content.Flyweight.Item;
						SellItem(flyweight);
				}
				else if (typeof(RALNEZO.Content.Instance.Item) == option.iContent.GetType()) {
						RALNEZO.Content.Instance.Item item = option.iContent as RALNEZO.Content.Instance.Item;
						RALNEZO.Content.Flyweight.Item flyweight = item.stock.flyweight;
						SellItem(flyweight);
				}
		}
		
		/// <summary>
		/// Selling always shows the flyweight's sell price in the mito widget.
		/// </summary>
		public void SellItem(RALNEZO.Content.Flyweight.Item flyweight) {
				SetText(nameLabel, flyweight.Name);
				SetImage(spriteImage, flyweight.IconImage);
				
				mitoPrice.SetActive(true);
				cashPrice.SetActive(false);
				
				mitoPrice.SetPrice(flyweight.SellPrice);
		}
		
		/// <summary>
		/// useCash decides both which widget is visible and whether PriceCash or PriceMito is
		/// shown.
		/// </summary>
		public void BuyItem(RALNEZO.Content.Flyweight.Shop product) {
				SetText(nameLabel, product.ShopName);
				SetImage(spriteImage, product.ItemIamge);
				
				if (useCash) {
						mitoPrice.SetActive(false);
						cashPrice.SetActive(true);
						
						cashPrice.SetPrice(product.PriceCash);
				} else {
						mitoPrice.SetActive(true);
						cashPrice.SetActive(false);
						
						mitoPrice.SetPrice(product.PriceMito);
				}
		}
	}
}
