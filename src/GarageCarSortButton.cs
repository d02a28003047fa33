using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The sort button of the garage's car list: each click moves on to the next order (grade,
	/// then each body type first) and hands its key to sort.
	/// </summary>
	public class GarageCarSortButton : MonoBehaviour
	{
		static readonly string[] keys = { "GRADE", "HATCHBACK", "SPORTS", "SEDAN", "RV" };

		public UILabel label;
		public System.Action<string> sort;
		int current = 0;

		/// <summary>
		/// Back to grade order, which the list starts with.
		/// </summary>
		public void Init()
		{
			current = 0;
			Show();
		}

		void OnClick()
		{
			current = (current + 1) % keys.Length;
			Show();
			if (null != sort)
			{
				sort(keys[current]);
			}
		}

		void Show()
		{
			if (null != label)
			{
				label.text = keys[current];
			}
		}
	}
}
