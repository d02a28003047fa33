/*
 * Sizes and places a decal widget from normalized settings. Size and viewport scale with the panel
 * height, translate is added in pixels, and the rotation and flips are applied last.
 */
using UnityEngine;

namespace RALNEZO {
	public class DecalPosition : MonoBehaviour {
		public Vector2 scale = Vector2.zero;
		public Vector2 viewport = Vector2.zero;
		public Vector2 translate = Vector2.zero;
		public Vector2 flip = Vector2.zero;
		public float rotate = 0f;
		public UIPanel uiRoot;

		public void InitPos() {
			UIWidget widget = GetComponent<UIWidget>();
			
			float height = uiRoot.height;
			widget.width = (int)(height * scale.x);
			widget.height = (int)(height * scale.y);
			
			// A viewport of 0.5 lands on the panel centre. With height 512 and viewport.x 0.25,
			// posX = 128 - 256 + translate.x. translate.y is subtracted, so its axis points down.
			float posX = viewport.x * height - height * 0.5f + translate.x;
			float posY = viewport.y * height - height * 0.5f - translate.y;
			transform.localPosition = new Vector3 (posX, posY, 0f);

			// Each rotation is combined with the one before it, so the rotation and both flips are kept.
			transform.rotation = Quaternion.AngleAxis(rotate, new Vector3(0,0,1));
			// A flip value of 1 turns the widget 180 degrees about that axis, mirroring it.
			transform.rotation *= Quaternion.AngleAxis(180, new Vector3(0,flip.x,0));
			transform.rotation *= Quaternion.AngleAxis(180, new Vector3(flip.y,0,0));
		}
	}
}
