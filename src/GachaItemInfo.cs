/*
 * Holds the item name label and sprite that GachaInfo fills, asserted in Start.
 */
using UnityEngine;

namespace RALNEZO
{
	public class GachaItemInfo : MonoBehaviour
	{
		public UILabel itemName;
		public UISprite itemImg;

		void Start()
		{
			Evaluation.ASSERT(itemName);
			Evaluation.ASSERT(itemImg);
		}
	}
}
