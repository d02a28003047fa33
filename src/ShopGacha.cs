/*
 * Shows or hides the gacha sub-panel on shop button events: OpenGatha shows it, ClosePanel leaves
 * it as it is, and every other action hides it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShopGacha : SubPanel, EventManager.IHandler
	{
		protected override void _Awake()
		{
			ShopButtonEvent.Register(this);
		}

		protected override void _OnDestroy()
		{
			ShopButtonEvent.Unregister(this);
		}

		#region EventManager.IHandler member
		public void OnEvent(IEvent iEvent)
		{
			var evtType = iEvent.GetType();
			if (typeof(ShopButtonEvent) == evtType)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				switch (evt.action)
				{
					case Define.ShopAction.OpenGatha:
						MoveForward(true);
						break;

					case Define.ShopAction.ClosePanel:
						break;

					default:
						MoveForward(false);
						break;
				}
			}
		}
		#endregion
	}
}
