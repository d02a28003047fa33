/*
 * Shows a centring scroll grid of purchasable characters and drives buying or choosing the one in
 * the centre. An OpenCharacters shop button builds one widget per supported character, slides the
 * panel in and lays out the grid; the first reposition centres the first widget. Each time
 * FocusOnCenter raises onCenter, OnCenter updates the ability bar and price labels. It also makes
 * that widget the target that the purchase button, the confirmation popups and the full screen
 * view act on. _OnDisable destroys the widgets, so the next opening builds them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Instance;
using RALNEZO.Network;
using Character = RALNEZO.Content.Flyweight.Character;

namespace RALNEZO
{

public class ShopCharacters : SubPanel, EventManager.IHandler
{
	public DCPrice 		cashPrice;
	public DCPrice 		mitoPrice;
	public GameObject	purchase;

	public GameObject	prefab;

	public UIScrollView		scroll;
	public UIGrid			grid;

	FocusOnCenter			focusOn;
	
	public bool				useCash				= true;
	
	/// <summary>
	/// The centred widget; only it carries the OnClickCenter click handler, and the purchase and
	/// select requests read its character.
	/// </summary>
	ShopCharWdiget			targetWidget;
	List<ShopCharWdiget> 	imageList 			= new List<ShopCharWdiget>();
	
	
	override protected void _Awake()
	{
		Evaluation.ASSERT(purchase);
		Evaluation.ASSERT(cashPrice);
		Evaluation.ASSERT(mitoPrice);
		Evaluation.ASSERT(prefab);
		Evaluation.ASSERT(scroll);
		Evaluation.ASSERT(grid);
		
		prefab.SetActive(false);
		
		focusOn 			= GetComponent<FocusOnCenter>();
		Evaluation.ASSERT(focusOn);
		focusOn.onCenter	+= OnCenter;
		
		ShopButtonEvent.Register(this);
		ContentChanged.Register(this);
		
		UIEventListener.Get(purchase).onClick		= RequestPurchaseCharacter;
		

		if(useCash)
		{
			mitoPrice.SetActive(false);
			cashPrice.SetActive(true);
		}
		else
		{
			mitoPrice.SetActive(true);
			cashPrice.SetActive(false);
		}

		// Registration above happens first, so the hidden panel stays subscribed until it is
		// destroyed.
		gameObject.SetActive(false);
	}
	
	override protected void _OnDestroy()
	{
		ShopButtonEvent.Unregister(this);
		ContentChanged.Unregister(this);
		
		focusOn.onCenter -= OnCenter;
	}
	
	override protected void _OnEnable()
	{
		
	}
	
	override protected void _OnDisable()
	{
		DestroyImage();
	}
	
	
	public void Initialize()
	{
		// Widgets already exist and rebuilding would duplicate them; DestroyImage empties the list
		// to allow a rebuild.
		if(0 != imageList.Count) return;
		
		foreach(Character flyweight in Character.POOL)
		{
			if(false == flyweight.Support) continue;

			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			Evaluation.ASSERT(go);
			
			ShopCharWdiget widget	= go.GetComponent<ShopCharWdiget>();
			widget.Set(flyweight);
			imageList.Add(widget);
		}
		
		focusOn.Refresh();
		// Subscribed once per build; OnReposition removes itself after centring, so later layouts
		// keep the user's position.
		grid.onReposition += OnReposition;
	}
	
	public void DestroyImage()
	{
		foreach(ShopCharWdiget widget in imageList)
		{
			Destroy(widget.gameObject);
		}
		imageList.Clear();
	}
	
	public void OnEvent(IEvent iEvent)
	{
		if(iEvent is ShopButtonEvent)
		{
			ShopButtonEvent evt = iEvent as ShopButtonEvent;
			
			switch(evt.action)
			{
			case Define.ShopAction.OpenCharacters:
				Initialize();
				MoveForward(true);
				// Forcing an immediate layout fires onReposition, which centres the first
				// character.
				grid.repositionNow = true;
				grid.Reposition();
				break;
				
			case Define.ShopAction.ClosePanel:
				break;
				
			default:
				MoveForward(false);
				break;
			}
		}
	}
	
	
	private void OnReposition()
	{
		// If nothing is built yet, the handler stays subscribed and retries on the next layout.
		if(null == grid || 0 == imageList.Count || null == imageList[0]) return;
		
		grid.onReposition -= OnReposition;
		focusOn.SetCenter(imageList[0].transform, false);
	}
	
	private void OnCenter(GameObject center)
	{
		if(null == center) return;
		
		ShopCharWdiget widget = center.GetComponent<ShopCharWdiget>();
		if(null == widget || null == widget.Flyweight) return;
		
		// Moves the click handler from the old centre to the new one, which is attached at the end
		// of this method.
		if(null != targetWidget)
		{
			UIEventListener.Get(targetWidget.gameObject).onClick -= OnClickCenter;
		}
		
		targetWidget = widget;
		
		UpdateAbilityBar evt 	= UpdateAbilityBar.Instance();
		evt.contents			= Define.Contents.Character;
		evt.page				= Define.AbilityPage.ShopCharacter;
		evt.iContent			= widget.Flyweight;
		evt.Execute();
		
		
		// Outside the tutorial the price goes to the label chosen by useCash; during the tutorial,
		// a first-free character hides both labels.
		if(TutorialManager.Inst.ShutdownTutorial)
		{
			
			if(useCash)
			{
				cashPrice.SetPrice(widget.Flyweight.PriceCash);
				cashPrice.SetActive(true);
				mitoPrice.SetActive(false);	
			}
			else
			{
				mitoPrice.SetPrice(widget.Flyweight.PriceCash);
				mitoPrice.SetActive(true);
				cashPrice.SetActive(false);
			}
			
		}
		else
		{

			if(targetWidget.Flyweight.Firstfree)
			{
				cashPrice.SetActive(false);
				mitoPrice.SetActive(false);	


			} else {
				cashPrice.SetPrice(widget.Flyweight.PriceCash);
				cashPrice.SetActive(true);
				mitoPrice.SetActive(false);	
			}
		}
		UIEventListener.Get(center).onClick += OnClickCenter;
	}
	
	public void RequestPurchaseCharacter(GameObject go)
	{
		if(null == targetWidget || targetWidget.Flyweight == null) return;
		

		if(RALNEZO.Content.Instance.Bag.Character.Inst.Get(targetWidget.Flyweight.ID) != null)
		{
			// An owned character other than the main one is offered as the main one instead.
			if(null == MyAccount.Inst.character || MyAccount.Inst.character.stock.ID != targetWidget.Flyweight.ID)
			{
				var choose = RALNEZO.Content.Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_choose");
				MessageBox.Open("DC_Mobile", choose.ToString(), new System.Action(SelectCharacter), () => {}, MessageBox.Type.Message);
				return;
			}
			var localized = RALNEZO.Content.Flyweight.Localize.POOL.Create("you_already_have_this_character");
			MessageBox.Open("DC_Mobile", localized.ToString(), MessageBox.Type.Message);
			return;
		}
		// Free only when the character is first-free and no character is owned yet. Firstfree with
		// 0 owned skips the cash check even at 0 cash, while with 1 owned a price of 300 against
		// 200 cash shows the not-enough message.
		bool isFirstBuy = targetWidget.Flyweight.Firstfree && 0 == RALNEZO.Content.Instance.Bag.Character.Inst.Count;
		long need		= targetWidget.Flyweight.PriceCash;
		long have 		= MyAccount.Inst.stock.cash;
		if(false == isFirstBuy && have < need)
		{
			var localized = RALNEZO.Content.Flyweight.Localize.POOL.Create("not_enough_cash");
			if(true == TutorialManager.Inst.ShutdownTutorial)
			{
				// Outside the tutorial the message also offers a Shop button that runs
				// PageHelper.OpenMitoShop; during the tutorial only OK is shown.
				MessageBox.Open("DC_Mobile", localized.ToString(), "Shop", "Cancel", PageHelper.OpenMitoShop, () => {}, MessageBox.Type.Message);
			}
			else
			{
				MessageBox.Open("DC_Mobile", localized.ToString(), "OK", () => {}, MessageBox.Type.Message);
			}
			return;
		}
		
		DCPopup.Optionable info 		= new DCPopup.Optionable();
		info.Init();
		info.useWarningTilte = false;
		info.isFree 					= isFirstBuy;
		info.useCash 					= targetWidget.Flyweight.PriceCash > 0 ? true : false;
		info.iContent 					= targetWidget.Flyweight;
		// Confirming the popup runs PurchaseCharacter.
		DCPopup.Create(Define.Contents.Character, PurchaseCharacter, info);
	}
	
	public void PurchaseCharacter()
	{
		if(Character.POOL.Get(targetWidget.Flyweight.ID) == null)
		{
			Evaluation.ASSERT(false);
			return;
		}

		BuyCharacterReq req 		= BuyCharacterReq.Instance();
		req.id 						= targetWidget.Flyweight.ID;
		// Recomputes the first-free rule at send time and encodes it as 1 or 0.
		req.first 					= targetWidget.Flyweight.Firstfree && RALNEZO.Content.Instance.Bag.Character.Inst.Count == 0 ?  1 : 0;//TRUE(1)/FALSE(0)
		Proxy.Send(req);
	}
	
	
	public void SelectCharacter()
	{
		SelectCharacterReq req 		= SelectCharacterReq.Instance();
		req.id 						= targetWidget.Flyweight.ID;
		Proxy.Send(req);
	}
	
	/// <summary>
	/// Attached only to the centred widget, so a click on it opens the full screen view of that
	/// character.
	/// </summary>
	private void OnClickCenter(GameObject go)
	{
		if(null == targetWidget || targetWidget.Flyweight == null) return;
		
		FullScreenViewer.Create(targetWidget.Flyweight);
	}
	
} // end of public class ShopCharacters : MonoBehaviour

}
