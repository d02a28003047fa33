/*
 * Stores the first instance in a static field, cleared on destroy. SetManager makes its own
 * GameObject the root panel, reads that UIPanel's depth as startDepth and resets childObjNum.
 */
using UnityEngine;

namespace RALNEZO {
	public class DepthManager : MonoBehaviour {
		public int startDepth;
		public int childObjNum;
		public GameObject rootUIPanel;

		private static DepthManager Inst = null;

		void Awake() {
			if (Inst == null) {
				Inst = this;
			}
		}

		void OnDestroy() {
			rootUIPanel = null;
			Inst = null;
		}

		public void SetManager() {
			rootUIPanel = gameObject;
			startDepth = rootUIPanel.GetComponent<UIPanel>().depth;
			childObjNum = 0;
			ChildObj();
		}

		void ChildObj() {
		}
	}
}
