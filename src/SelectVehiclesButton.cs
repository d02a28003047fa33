/*
 * On click, raises GarageInfoEvent for the lobby main vehicle page with the inspector-set action;
 * Awake asserts the action is not None.
 */
namespace RALNEZO
{
using UnityEngine;
	using static RALNEZO.Define;
	
	public class SelectVehiclesButton : MonoBehaviour
	{
		public Define.GarageInfoEvent action;
		
		private void Awake()
		{
			Evaluation.ASSERT(Define.GarageInfoEvent.None != action, gameObject.name);
		}
		
		public void OnClick()
		{
			GarageInfoEvent evt = GarageInfoEvent.Instance();
			evt.page = Define.AbilityPage.LobbyMainVehicle;
			evt.action = action;
			evt.Execute();
		}
	}
}
