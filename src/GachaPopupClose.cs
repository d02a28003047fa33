/*
 * Hides the assigned gachaPopup object when this widget gets OnClick.
 */
using UnityEngine;

namespace RALNEZO
{
	public class GachaPopupClose : MonoBehaviour
	{
		public Transform gachaPopup;

		void Awake()
		{
			Evaluation.ASSERT(gachaPopup);
		}

		public void OnClick()
		{
			gachaPopup.gameObject.SetActive(false);
		}
	}
}
