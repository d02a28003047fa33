/*
 * Shows or hides a UIWidget by setting its alpha to zero, or back to the alpha it had at Start.
 * Presses on the trigger object drive the change.
 */
using UnityEngine;

namespace RALNEZO {
	public class ToogleAlpha : MonoBehaviour {
		public GameObject trigger;
		public bool showOnStart;

		private UIWidget widget;
		private float initialAlpha = 1f;
		
		private void Start() {
			widget = GetComponent<UIWidget>();
			Color color = widget.color;
			initialAlpha = color.a;

			Show(trigger, showOnStart);			
            // onPress passes true on press and false on release, so the widget shows only while
            // the trigger is held.
            UIEventListener.Get(trigger).onPress = Show;
		}
		
		public void Show(GameObject go, bool show) {
			Color color = widget.color;
			if (!show) {
				color.a = 0f;
			} else {
				color.a = initialAlpha;
			}
			widget.color = color;
		}
	}
}
