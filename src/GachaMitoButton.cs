/*
 * Handles a click by showing the guard object, then sends a GachaMachineEvent with the
 * MitoMachineButton action and the guard attached.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class GachaMitoButton : MonoBehaviour 
	{
		public GameObject buttonGuard;

		public void OnClick()
		{
			buttonGuard.SetActive( true );

			GachaMachineEvent evt = GachaMachineEvent.Instance();
			evt.action = Define.GachaMachineAction.MitoMachineButton;
			evt.buttonGuard = buttonGuard;
			evt.Execute();
		}
	}
}
