/*
 * Price widget that shows a thousand-formatted amount. It starts with empty text, and Init guards
 * against running twice.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class DCPrice : MonoBehaviour {
		public UISprite image;
		public UILabel price;

		private bool isInit = false;

		public bool IsActive {
				get { return gameObject.activeSelf; }
		}

		void Awake() {
			Evaluation.ASSERT(image);
			Evaluation.ASSERT(price);
			Init();
		}
		void Init() {
			if(isInit) { return; }
			price.text = string.Empty;
			isInit = true;
		}

		public void SetPrice(int _price) {
			// Calling Init here makes SetPrice work even if it runs before Awake.
			Init();
			price.text = intEx.Thousand(_price);
		}

		public void SetActive(bool active) {
			gameObject.SetActive(active);
		}
	}
}
