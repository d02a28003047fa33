/*
 * Handles a click by showing the guard object, then sends a GachaMachineEvent with the
 * CashMachineButton action and the guard attached.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class GachaCashButton : MonoBehaviour 
	{
		public GameObject buttonGuard;

		public void OnClick()
		{
			buttonGuard.SetActive( true );

			GachaMachineEvent evt = GachaMachineEvent.Instance();
			evt.action = Define.GachaMachineAction.CashMachineButton;
			evt.buttonGuard = buttonGuard;
			evt.Execute();
		}
	}
}
