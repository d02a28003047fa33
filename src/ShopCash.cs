/*
 * Slides this sub panel in when a shop button asks for the cash page and out for any other shop
 * action, leaving it unchanged on ClosePanel; it listens from _Awake until _OnDestroy.
 */
using UnityEngine;

namespace RALNEZO
{
public class ShopCash : SubPanel, EventManager.IHandler
{
	override protected void _Awake()
	{
		ShopButtonEvent.Register(this);
	}
	
	override protected void _OnDestroy()
	{
		ShopButtonEvent.Unregister(this);
	}

	public void OnEvent(IEvent iEvent)
	{
		if(iEvent.GetType() == typeof(ShopButtonEvent))
		{
			ShopButtonEvent evt = iEvent as ShopButtonEvent;
			
			switch(evt.action)
			{
			case Define.ShopAction.OpenCash:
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
}

} // end of namespace
