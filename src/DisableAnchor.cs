/*
 * On wake, refreshes the UIRect's anchors and then clears the target of each side flagged in the
 * inspector, leaving those sides unanchored; without a UIRect it only logs a warning.
 */
using UnityEngine;

namespace RALNEZO {
	public class DisableAnchor : MonoBehaviour {
		
		public bool disableLeft;
		public bool disableRight;
		public bool disableBottom;
		public bool disableTop;
		
		private void Awake() {
			UIRect rect = GetComponent<UIRect>();

			if(null != rect) {
				rect.ResetAnchors();
				rect.UpdateAnchors();

				if(disableLeft) rect.leftAnchor.target = null;
				if(disableRight) rect.rightAnchor.target = null;
				if(disableBottom) rect.bottomAnchor.target = null;
				if(disableTop) rect.topAnchor.target = null;
			} else {
				Dev.Log.Warning("[RALNEZO] nothing found");
			}
		}
	}
}
