/*
 * On wake, has ABManager, if present, destroy all assets and reload, then destroys its own
 * GameObject.
 */
using UnityEngine;

namespace RALNEZO {
	public class DestroyAB : MonoBehaviour {

		private void Awake() {
			if (null != ABManager.INST) {
				ABManager.INST.DestroyAllAssetsAndReload();
			}

			Destroy (this.gameObject);
		}
	}
}
