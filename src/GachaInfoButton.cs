/*
 * Marks which gacha info button was picked. A click sends a GachaMachineEvent with this object's
 * name and an action that depends on the parent's name. On each GachaMachineEvent, the select
 * frame is shown only when both the name and the stored action match.
 */
using System;
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class GachaInfoButton : MonoBehaviour, EventManager.IHandler
	{
		public UISprite selectFrame;
		/// <summary>
		/// Set in OnClick and compared against incoming events, so that only the button that sent
		/// the event keeps its frame.
		/// </summary>
		private Define.GachaMachineAction action;

		void Awake ()
		{
			Evaluation.ASSERT( selectFrame );
			selectFrame.enabled = false;

			GachaMachineEvent.Register( this );
		}

		void OnDestroy()
		{
			GachaMachineEvent.Unregister( this );
		}

		public void OnEvent( IEvent iEvent )
		{
			// An inactive button ignores events, so its frame state stays as it was.
			if (null == this.gameObject || this.gameObject.activeSelf == false)
			{
				return;
			}


			if( iEvent is GachaMachineEvent )
			{
				GachaMachineEvent evt = iEvent as GachaMachineEvent;

				if (evt.gachaName.CompareTo(gameObject.name) == 0 && evt.action == action)
				{
					selectFrame.enabled = true;
				}
				else
				{
					selectFrame.enabled = false;
				}
			}
		}

		public void OnClick()
		{
			GachaMachineEvent evt = GachaMachineEvent.Instance();
			// A button under a parent named CashGrid sends the Cash info action; under any other
			// parent it sends the Mito info action.
			if ("CashGrid" == transform.parent.name)
			{
				evt.action = Define.GachaMachineAction.CashGachaInfoButton;
			}
			else
			{
				evt.action = Define.GachaMachineAction.MitoGachaInfoButton;
			}
			action = evt.action;
			evt.gachaName = gameObject.name;
			evt.Execute();

		
		}
	}
}
