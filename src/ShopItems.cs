/*
 * Shows or hides the items sub-panel on shop button events and keeps the shop and player item
 * lists at the panel's depth. OpenItems shows the panel and then initializes both lists, while
 * disabling the panel destroys their widgets.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShopItems : SubPanel, EventManager.IHandler
	{
		public ShopItemList shopItem;
		public PlayerItemList playerItem;

		protected override void _Awake()
		{
			Evaluation.ASSERT(shopItem);
			Evaluation.ASSERT(playerItem);

			ShopButtonEvent.Register(this);
		}

		protected override void _OnDestroy()
		{
			ShopButtonEvent.Unregister(this);
			shopItem = null;
			playerItem = null;
		}
		protected override void _OnDisable()
		{
			DestroyWidget();
		}

		public void OnEvent(IEvent iEvent)
		{
			var evtType = iEvent.GetType();
			if (typeof(ShopButtonEvent) == evtType)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				switch (evt.action)
				{
					case Define.ShopAction.OpenItems:
						MoveForward(true);
						// The depth is passed on after MoveForward, so the lists take whatever
						// depth the panel has once it has moved.
						shopItem.SetParentDepth(panel.depth);
						playerItem.SetParentDepth(panel.depth);

						Initialize();
						break;

					case Define.ShopAction.ClosePanel:
						break;

					default:
						MoveForward(false);
						shopItem.SetParentDepth(panel.depth);
						playerItem.SetParentDepth(panel.depth);
						break;
				}
			}
		}

		/// <summary>
		/// The player list is initialized before the shop list, and their widgets are destroyed in
		/// the same order.
		/// </summary>
		public void Initialize()
		{
			playerItem.Initialize();
			shopItem.Initialize();
		}
		public void DestroyWidget()
		{
			playerItem.DestroyWidget();
			shopItem.DestroyWidget();
		}
	}
}
