/*
 * Destroys the renderer's materials together with the object. When the component appears more than
 * once on the same object, the extra copy removes itself in Start.
 */
using UnityEngine;

namespace RALNEZO {
	public class DestroyMaterial : MonoBehaviour {
		bool activated = true;

		void Start() {
			DestroyMaterial[] comp = gameObject.GetComponents<DestroyMaterial>();
			if (1 < comp.Length) {
				activated = false;
				DestroyImmediate(this);
			}
		}

		void OnDestroy() {
			if(null == renderer || false == activated)
				return;

			// Reading materials returns this renderer's own material instances, which are then
			// destroyed.
			Material[] materials = renderer.materials;
			foreach(Material mat in materials) {
				if (null != mat) {
					Destroy(mat);
				}
			}
			// Cleared so that a second OnDestroy does nothing.
			activated = false;
		}
	}
}
