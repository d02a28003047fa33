/*
 * Holds one pre-race item slot. Open loads the slot's shop entry, resets its selection and shows
 * either the owned stack or the Mito price. Selected and UnSelected keep the selected flag and its
 * mark in step for the equipment page to read.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO
{
	public class UIUsableItem : MonoBehaviour
	{
		public RALNEZO.Content.Flyweight.Shop shopFly = null;
		public bool selected = false;
		
		public GameObject goSelectedMark = null;
		public UISprite spItemIcon = null;
		public UILabel lbName = null;
		public UILabel lbStack = null;
		public UILabel lbMito = null;
		public UISprite spMitoIcon = null;
		
		void Start()
		{
			Evaluation.ASSERT(goSelectedMark);
			Evaluation.ASSERT(lbMito);
			Evaluation.ASSERT(spMitoIcon);
			Evaluation.ASSERT(lbName);
			Evaluation.ASSERT(spItemIcon);
		}
		
		public void Open(string ID)
		{
			// try get usable item
			Content.Flyweight.Shop iShopFly;
			bool s = Content.Flyweight.Shop.POOL.Get(ID, out iShopFly);
			// A failed lookup returns before anything changes, so the slot keeps its previous item
			// and selection.
			if(s == false)
				return;
			
			// update COMMON UI
			shopFly = iShopFly;
			selected = false;
			this.gameObject.SetActive(null != shopFly);
			
			if(iShopFly == null)
				return;
			
			lbName.text = iShopFly.ShopName;
			// The icon sprite is named by the shop ID.
			spItemIcon.spriteName = iShopFly.ID;
			
			UnSelected();
			
			// update
			Content.Instance.Item inst = Content.Instance.Bag.Item.Inst.GetExtraItem(iShopFly.ID);
			// Owned items show a count such as "1/3" for a stack of 3 and hide the price, while
			// unowned items show the Mito price instead.
			if(null == inst)
			{
				lbStack.gameObject.SetActive(false);// 수량 미표시
				lbMito.gameObject.SetActive(true);	// Mito 만 표시
				spMitoIcon.gameObject.SetActive(true);
				
				lbMito.text = iShopFly.PriceMito.Thousand();
			}
			else
			{
				lbStack.gameObject.SetActive(true);// 수량 표시
				lbStack.text = string.Format("1/{0}", inst.stock.stack.ToString());
				
				lbMito.gameObject.SetActive(false);// Mito 미표시
				spMitoIcon.gameObject.SetActive(false);
			}
		}
		
		public void Selected()
		{
			this.selected = true;	
			goSelectedMark.SetActive(true);
		}
		
		public void UnSelected()
		{
			this.selected = false;	
			goSelectedMark.SetActive(false);
		}
	}
}
