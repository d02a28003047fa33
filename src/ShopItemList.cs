/*
 * Lists shop products as selectable widgets and buys the selected one after checks and a
 * confirmation popup. Initialize creates a widget for each supported product outside a few shop
 * types and indexes it by product ID. A TradeEvent Select on the ShopItem page then marks that
 * widget and shows its description. The buy button checks inventory space and the currency the
 * product is priced in before opening the popup. Confirming the popup sends BuyShopItemReq for the
 * selected product.
 */
using UnityEngine;
using System.Collections.Generic;

using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Instance;

namespace RALNEZO
{

public class ShopItemList : ShopItemBase, EventManager.IHandler
{
	public UILabel 				info;
	public GameObject 			buyButton;

	/// <summary>
	/// Maps product ID to widget for selection lookup; Dictionary.Add throws if two supported
	/// products share an ID.
	/// </summary>
	protected Dictionary<string, ItemWidget> productDic	= new Dictionary<string, ItemWidget>();


	override protected void _Awake()
	{
		Evaluation.ASSERT(info);
		Evaluation.ASSERT(buyButton);

		info.text = string.Empty;

		UIEventListener.Get(buyButton).onClick	+= BuyItem;

		// Every sort change clears the selection and description through the base callback.
		initItemDesc = InitSelectedProduct;
		TradeEvent.Register(this);
	}


	override protected void _OnDestroy()
	{
		TradeEvent.Unregister(this);

		UIEventListener.Get(buyButton).onClick -= BuyItem;

		productDic.Clear();
		productDic = null;
		info 		= null;
	}

	public override void Initialize()
	{
		// Already built; DestroyWidget clears this dictionary so a later call rebuilds.
		if(0 != productDic.Count) return;

		foreach(Shop product in Shop.POOL)
		{
			if(false == product.Support)	continue;
			// Products of these shop types are left out of this list.
			if("Paint" == product.ShopType)	continue;
			if("Booster" == product.ShopType)continue;
			if("Light" == product.ShopType)	continue;
			if("Decal" == product.ShopType)	continue;
			if("UseItem" == product.ShopType)continue;

			ShopDescWidget widget = Create();
			widget.Init();
			widget.Open(product);

			widgetBuffer.Add(widget);
			productDic.Add(product.ID, widget);
		}

		Reposition();
	}

	public override void DestroyWidget()
	{
		productDic.Clear();

		foreach(ItemWidget widget in widgetBuffer)
		{
			Destroy(widget.gameObject);
		}
		widgetBuffer.Clear();

		InitSelectedProduct();
	}


	private ShopDescWidget Create()
	{
		GameObject newGo = NGUITools.AddChild(grid.gameObject, prefab);
		Evaluation.ASSERT(newGo);
		newGo.SetActive(true);

		BoxCollider collider = newGo.GetComponent<BoxCollider>();
		Evaluation.ASSERT(collider);
		// Sizes the click area to one grid cell.
		Vector3 sz = new Vector3(grid.cellWidth, grid.cellHeight, 0);
		collider.size = sz;

		UIDragScrollView dsv = newGo.GetComponent<UIDragScrollView>();
		Evaluation.ASSERT(dsv);
		// Dragging a widget scrolls this list.
		dsv.scrollView = scroll;

		ShopDescWidget com = newGo.GetComponent<ShopDescWidget>();
		Evaluation.ASSERT(com);
		com.Init();
		return com;
	}


	public void OnEvent(IEvent iEvent)
	{
		if(typeof(TradeEvent) == iEvent.GetType())
		{
			TradeEvent evt = iEvent as TradeEvent;
			if(evt.page != Define.AbilityPage.ShopItem) return;

			TradeEventAction(evt);
		}
	}

	private void TradeEventAction(TradeEvent evt)
	{
		switch(evt.action)
		{
		case Define.TradeAction.Select:
		{
			Shop product = evt.iContent as Shop;
			if(null == product) return;

			// The previous widget is deselected first; TryGetValue sets selectTarget to null when
			// the ID has no widget, leaving nothing selected.
			if(null != selectTarget)
				selectTarget.Selected = false;

			if(productDic.TryGetValue(product.ID, out selectTarget))
			{
				selectTarget.Selected = true;
				info.text = product.ShopDesc + "\n" + ShowPartsDesc(product);
			}
			break;
		}
		}
	}


	public void BuyItem(GameObject go)
	{
		if(null == selectTarget)	return;

		Shop product = selectTarget.IContent as Shop;

		// Bag expansion products skip the space check: with 0 free slots, I_expand_inven proceeds
		// while any other product shows the message.
		int bagEmptySpace = Content.Instance.Bag.Item.Inst.CalcEmptySpace;
		if(bagEmptySpace < 1 &&
			"I_expand_inven" != product.ID &&
			"I_expand_garage" != product.ID &&
			"I_expand_friend" != product.ID)
		{
			var localized = Content.Flyweight.Localize.POOL.Create("not_enough_space_in_inventory");
			MessageBox.Open("DC_Mobile", localized.ToString(), "Shop", "Cancel", PageHelper.OpenItemShop, () => {}, MessageBox.Type.Message);
			return;
		}

        bool useCash = false;
		// A non-zero cash price means the purchase uses cash; otherwise the mito price is checked.
		// For example, PriceCash 0 and PriceMito 500 with 300 mito shows not enough mito.
		if(0 != product.PriceCash)
		{
			long have 	= MyAccount.Inst.stock.cash;
			long need 	= product.PriceCash;
			if(have < need)
			{
				var localized = Content.Flyweight.Localize.POOL.Create("not_enough_cash");
				MessageBox.Open("DC_Mobile", localized.ToString(), "Shop", "Cancel", PageHelper.OpenMitoShop, () => {}, MessageBox.Type.Message);
				return;
			}
			useCash 	= true;
		} else {
			long have 	= MyAccount.Inst.stock.mito;
			long need 	= product.PriceMito;
			if(have < need)
			{
				var localized = Content.Flyweight.Localize.POOL.Create("not_enough_mito");
				MessageBox.Open("DC_Mobile", localized.ToString(), "Shop", "Cancel", PageHelper.OpenMitoShop, () => {}, MessageBox.Type.Message);
				return;
			}
			useCash 	= false;
		}


		DCPopup.Optionable info = new DCPopup.Optionable();
		info.iContent 	= product;
		info.useCash 	= useCash;
		info.useWarningTilte = false;
		// Confirming runs BuyPacktReq, which reads selectTarget at that moment.
		DCPopup.Create(Define.Contents.Item, BuyPacktReq, info);
	}

	public void BuyPacktReq()
	{
		Shop product = selectTarget.IContent as Shop;

		BuyShopItemReq req = BuyShopItemReq.Instance();
			req.shopid = product.ID;
		Network.Proxy.Send(req);
	}


	/// <summary>
	/// Puts the list panel one depth above its parent so it draws on top, and clears the selection.
	/// </summary>
	public void SetParentDepth(int parentDepth)
	{
		scroll.panel.depth = parentDepth + 1;
		InitSelectedProduct();
	}

	public void InitSelectedProduct()
	{
		if(null != selectTarget)
			selectTarget.Selected = false;

		selectTarget = null;

		info.text = string.Empty;
	}

	/// <summary>
	/// Builds a stat line only for the parts shop type, skipping zero stats. Speed 3 and boost 2
	/// give "Speed + 3 Boost + 2 " with a trailing space, and an item missing from the pool gives
	/// an empty string.
	/// </summary>
	private string ShowPartsDesc(Shop product)
	{
		string retVal = string.Empty;

		Content.Flyweight.Item item;
		if(false == Content.Flyweight.Item.POOL.Get(product.ItemId, out item))
			return retVal;

		if(product.ShopType.Equals("parts"))
		{
			Status stat  = item.Stat;
			string spd = stat.speedAbstract	== 0 ? string.Empty : string.Format("Speed + {0} ", item.Stat.speedAbstract);
			string acc = stat.accelAbstract	== 0 ? string.Empty : string.Format("Accel + {0} ", item.Stat.accelAbstract);
			string crs = stat.crashAbstract	== 0 ? string.Empty : string.Format("Crash + {0} ", item.Stat.crashAbstract);
			string bst = stat.boostAbstract	== 0 ? string.Empty : string.Format("Boost + {0} ", item.Stat.boostAbstract);

			retVal = spd + acc + crs + bst;
		}

		return retVal;
	}
	
} // end of public class ShopItemList : MonoBehaviour

} // end of namespace
