/*
 * Lists the player's sellable bag items in a scrolling grid and sells the selected one. UpdateList
 * makes sure there is a widget for each bag slot, blanks them all, then opens one widget per
 * unequipped item whose type is not UseItem, Light, Paint, Decal or Booster, keyed by GID. A
 * TradeEvent selects a widget and shows its name and sell price, and the sell button opens a
 * confirm popup whose callback sends a resell request. A ContentChanged for the item list rebuilds
 * the list while the object is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO
{
	public class PlayerItemList : ShopItemBase, EventManager.IHandler
	{
		public AnimationCurve 	tweenCurve		= null;
		public UILabel 			itemName		= null;
		public DCPrice			mitoPrice		= null;
		public UILabel			capacity		= null;
		public GameObject		SellButton		= null;

		/// <summary>
		/// Maps item GID to the widget showing it; filled by UpdateList and used to find the widget
		/// to select.
		/// </summary>
		private Dictionary<long,ItemWidget> itemDic	= new Dictionary<long,ItemWidget>();

		
		protected override void	_Awake()
		{
			Evaluation.ASSERT(itemName);
			Evaluation.ASSERT(mitoPrice);
			Evaluation.ASSERT(tweenCurve);
			Evaluation.ASSERT(capacity);
			Evaluation.ASSERT(SellButton);
			
			itemName.text = string.Empty;
			mitoPrice.SetActive(false);
			
			// Hands InitSelectedItem to the base class's initItemDesc.
			initItemDesc = InitSelectedItem;
			
			// Sell is attached here and removed again in _OnDestroy.
			UIEventListener.Get (SellButton).onClick += Sell;
			
			TradeEvent.Register(this);
			ContentChanged.Register(this);
		}

		protected override void _OnDestroy ()
		{
			UIEventListener.Get (SellButton).onClick -= Sell;
			
			TradeEvent.Unregister(this);
			ContentChanged.Unregister(this);
			
			itemDic.Clear();
			itemDic = null;
			
			itemName = null;
			mitoPrice = null;
			capacity = null;
		}
		
		public override void Initialize ()
		{
			UpdateList();
		}
		
		public override void DestroyWidget ()
		{
			foreach (KeyValuePair<long, ItemWidget> iter in itemDic) {
				GameObject target = iter.Value.gameObject;
				Destroy(target);
			}

			itemDic.Clear();

			foreach (ItemWidget widget in widgetBuffer) {
				Destroy (widget.gameObject);
			}
			
			widgetBuffer.Clear();
		}
		
		public void OnEvent (IEvent iEvent)
		{
			if (iEvent as TradeEvent != null) {
				TradeEvent castEvent = (iEvent as TradeEvent);
				
				// Only selections from the shop item page are handled.
				if (castEvent.page != Define.AbilityPage.ShopItem)
					return;
				
				TradeEventAction(castEvent);
			} else if(iEvent as ContentChanged != null) {
				ContentChanged evt = (iEvent as ContentChanged) ;
				// Rebuilds only while the list is active in the hierarchy, clearing the selection
				// first because widgets get reassigned.
				if(evt.contents == Define.Contents.ItemList && gameObject.activeInHierarchy) {
					InitSelectedItem ();
					UpdateList();
				}
			}
		}
		
		public void SetParentDepth(int parentDepth)
		{
			// The scroll panel sits one depth above its parent so it draws over it.
			scroll.panel.depth = parentDepth + 1;
			
			InitSelectedItem();
		}
		
		private void UpdateList()
		{
			// Blanks all widgets and empties itemDic before items are reassigned.
			CheckSlotCount();
			
			RALNEZO.Content.Instance.Bag.Item bag = RALNEZO.Content.Instance.Bag.Item.Inst;
			
			int index = 0;
			
			foreach (object iter in bag) {
				RALNEZO.Content.Instance.Item item = iter as RALNEZO.Content.Instance.Item;
				// Items with a carGID are equipped on a car and are not listed.
				if(item.stock.carGID != 0) continue;
				
				if(item.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.UseItem ||
				   item.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Light    ||
				   item.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Paint    ||
				   item.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Decal    ||
				   item.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Booster) continue;

				// Widgets are filled in bag order from index 0; CheckSlotCount left at least
				// Capacity widgets in the buffer.
				ItemWidget cell		= widgetBuffer[index];
				cell.Open(item);
				
				// Dictionary.Add throws if two listed items share a GID.
				itemDic.Add(item.stock.GID, cell);
				
				index++;
			}
			
			// Filtering and layout run on the next frame, after the widgets opened above.
			StartCoroutine(NextFrameRespotion());
		}
		
		private IEnumerator NextFrameRespotion()
		{
			yield return null;
			
			FilterByType();
			Reposition();
		}

		private void TradeEventAction(TradeEvent evt)
		{
			switch (evt.action) {
			case Define.TradeAction.Select:
				RALNEZO.Content.Instance.Item item = evt.iContent as RALNEZO.Content.Instance.Item;
				
				if (item == null)
					break;
				
				if (null != selectTarget) 
					selectTarget.Selected = false;
				
				// TryGetValue sets selectTarget to null on a miss, so an item not in the list
				// leaves nothing selected.
				if (itemDic.TryGetValue(item.stock.GID, out selectTarget)) {
					RALNEZO.Content.Flyweight.Item flyweight = item.stock.flyweight;
					selectTarget.Selected = true;
					itemName.text = flyweight.Name;
					mitoPrice.SetActive(true);
					mitoPrice.SetPrice (item.stock.flyweight.SellPrice);
				}
				
				break;
			}
		}
		
		public override void Reposition()
		{
			// After the base layout, counts items with the same filter as UpdateList and shows the
			// count against bag capacity, e.g. 12 listed items in a 50-slot bag give "12 / 50".
			base.Reposition();
		
			int count = 0;
			
			RALNEZO.Content.Instance.Bag.Item bag = RALNEZO.Content.Instance.Bag.Item.Inst;
			
			foreach (RALNEZO.Content.Instance.Item iter in bag) {
				if(iter.stock.carGID != 0) continue;
				if(iter.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.UseItem ||
				   iter.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Light ||
				   iter.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Paint ||
				   iter.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Decal ||
				   iter.stock.flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Booster) continue;
				
				count++;
			}
			
			string temp = string.Format("{0} / {1}", count, RALNEZO.Content.Instance.Bag.Item.Inst.Capacity);
			capacity.text = temp;
		}

		private void CheckSlotCount()
		{
			// Grows widgetBuffer to the bag's capacity: an empty buffer gets Capacity new widgets,
			// a buffer of 50 with capacity 60 gets 10 more, and a larger buffer is kept as it is.
			if (widgetBuffer.Count == 0) {
				for (int i=0; i<RALNEZO.Content.Instance.Bag.Item.Inst.Capacity; ++i) {
					ItemWidget iter = Create();
					widgetBuffer.Add(iter);
				}
			} else if (widgetBuffer.Count <= RALNEZO.Content.Instance.Bag.Item.Inst.Capacity) {
				int dif = RALNEZO.Content.Instance.Bag.Item.Inst.Capacity - widgetBuffer.Count;
				
				for (int i=0; i<dif; ++i) {
					ItemWidget iter = Create();
					widgetBuffer.Add(iter);
				}
			}

			ClearInven ();
		}

		private void ClearInven()
		{
			// Blanks the listed widgets and every buffer widget, then leaves all buffer widgets
			// active.
			foreach (KeyValuePair<long, ItemWidget> iter in itemDic) {
				iter.Value.Init ();
			}

			itemDic.Clear ();

			foreach (ItemWidget widget in widgetBuffer) {
				widget.Init();
				widget.SetActive(true);
			}
		}

		private ItemWidget Create()
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			Evaluation.ASSERT(go);
			
			go.SetActive(true);
			
			BoxCollider boxCollider = go.GetComponent<BoxCollider>();
			Evaluation.ASSERT(boxCollider);
			
			// The collider is sized to one grid cell so the whole cell takes clicks.
			Vector3 boxSize = new Vector3(grid.cellWidth, grid.cellHeight, 0);
			boxCollider.size = boxSize;
			
			UIDragScrollView dragScrollView = go.GetComponent<UIDragScrollView>();
			Evaluation.ASSERT(dragScrollView);
			// Dragging a cell scrolls the list's scroll view.
			dragScrollView.scrollView = scroll;
			
			ItemWidget cell	= go.GetComponent<ItemWidget>();
			Evaluation.ASSERT(cell);
			
			cell.Init();
			
			return cell;
		}
		
		/// <summary>
		/// Adds a new TweenScale on each call that grows the object from half to full size over 0.5
		/// seconds along tweenCurve.
		/// </summary>
		private void Tween(GameObject go)
		{
			TweenScale tweenScale = go.AddComponent<TweenScale>();
			
			if (null == tweenScale)
				return;
			
			tweenScale.from = Vector3.one * 0.5f;
			tweenScale.to = Vector3.one;
			tweenScale.duration = 0.5f;
			tweenScale.animationCurve = tweenCurve;
			tweenScale.PlayForward();
		}

		/// <summary>
		/// Does nothing without a selection; otherwise deselects it and clears the name and price.
		/// </summary>
		public void InitSelectedItem()
		{
			if (null == selectTarget)
				return;

			selectTarget.Selected = false;
			selectTarget = null;
			itemName.text = string.Empty;
			mitoPrice.SetActive(false);
		}

		public void Sell(GameObject go)
		{
			if (null == selectTarget)
				return;

			// The confirm popup gets the selected content with useCash false, and SellPacketReq is
			// its callback.
			DCPopup.Optionable option = new DCPopup.Optionable();
			option.iContent = selectTarget.IContent;
			option.useCash = false;
			
			DCPopup.Create (Define.Contents.Item, SellPacketReq, option);
		}
		
		public void SellPacketReq()
		{
			// Reads selectTarget when the popup is confirmed, so it sells whatever is selected at
			// that moment.
			RALNEZO.Content.Instance.Item item = selectTarget.IContent as RALNEZO.Content.Instance.Item;
			
			ResellItemReq packet = ResellItemReq.Instance ();
			packet.gid = item.stock.GID;
			// The item's full stack value is sent with its GID.
			packet.stack = item.stock.stack;
			
			RALNEZO.Network.Proxy.Send (packet);
		}
		
		/// <summary>
		/// Builds a stat line for Speed, Accel and Crash parts, skipping zero stats: speed 5 and
		/// crash 2 give "Speed + 5 Crash + 2 " with a trailing space. Null or any other type gives
		/// an empty string.
		/// </summary>
		private string ShowPartsDesc(RALNEZO.Content.Flyweight.Item flyweight)
		{
			string strBuffer = string.Empty;
			
			if (flyweight == null)
				return strBuffer;
			
			if(flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Speed
			   || flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Accel
			   || flyweight.type == RALNEZO.Content.Flyweight.Item.Type.Crash)
			{
				Status entity = flyweight.Stat;
				string speed = entity.speedAbstract == 0 ? string.Empty : string.Format ("Speed + {0} ", flyweight.Stat.speedAbstract);	
				string accel = entity.accelAbstract == 0 ? string.Empty : string.Format ("Accel + {0} ", flyweight.Stat.accelAbstract);	
				string crash = entity.crashAbstract == 0 ? string.Empty : string.Format ("Crash + {0} ", flyweight.Stat.crashAbstract);	
				string boost = entity.boostAbstract == 0 ? string.Empty : string.Format ("Boost + {0} ", flyweight.Stat.boostAbstract);	
				
				strBuffer = speed + accel + crash + boost;
			}
			
			return strBuffer;
		}

	}
}
