/*
 * References into the gacha popup prefab that GachaPopup reads: the three result panel roots, the
 * grid and template for ten-draw slots, the single-result widgets, the fade tween, the OK button
 * and the failed label.
 */
using UnityEngine;

namespace RALNEZO
{
	public class GachaPopupChild : MonoBehaviour
	{
		public Transform popupOnceRoot	= null;
		public Transform popupTenRoot	= null;
		public Transform tenGrid		= null;
		public Transform failedRoot		= null;
		
		/// <summary>
		/// Template that GachaPopup copies ten times into tenGrid.
		/// </summary>
		public GameObject tenSlotGacha	= null;
		public UITexture oneGacha 		= null;
		public UISprite oneItem 		= null;
		public UILabel	oneName 		= null;
		public UISprite	oneMark 		= null;
		public TweenAlpha tween			= null;
		public GameObject okButton		= null;
		public UILabel failedText		= null;

		void Start()
		{
			Evaluation.ASSERT(tenSlotGacha);
			Evaluation.ASSERT(popupOnceRoot);
			Evaluation.ASSERT(popupTenRoot);
			Evaluation.ASSERT(tenGrid);
			Evaluation.ASSERT(oneGacha);
			Evaluation.ASSERT(oneItem);
			Evaluation.ASSERT(oneName);
			Evaluation.ASSERT(oneMark);
			Evaluation.ASSERT(tween);
			Evaluation.ASSERT(okButton);
			Evaluation.ASSERT(failedText);
		}
	}
}
