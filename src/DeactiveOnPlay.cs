/*
 * Deactivates its own GameObject in Start, hiding it once play begins.
 */
using UnityEngine;

namespace RALNEZO {
	public class DeactiveOnPlay : MonoBehaviour {
		void Start() {
			gameObject.SetActive(false);
		}
	}
}
