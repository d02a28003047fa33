/*
 * On close, sends a GarageInfoEvent so the account's current vehicle is rebuilt, then hides the
 * info popup and the main popup.
 */
using UnityEngine;
using RALNEZO;

using RALNEZO.Content.Instance;

namespace RALNEZO
{
	public class GachaInfoCloseButton : MonoBehaviour 
	{
		public GameObject mainPopup;
		public GameObject infoPopup;

		void Start()
		{
			Evaluation.ASSERT( mainPopup );
			Evaluation.ASSERT( infoPopup );
		}

		public void OnClick()
		{
			IContent content = MyAccount.Inst.vehicle;

			GarageInfoEvent evt = GarageInfoEvent.Instance();
			evt.action = Define.GarageInfoEvent.CreateVehicle;
			evt.content = content;
			evt.Execute();

			infoPopup.SetActive( false ) ;
			mainPopup.SetActive( false );
		}
	}
}
