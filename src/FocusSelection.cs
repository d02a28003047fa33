/*
 * Keeps its GameObject only in the editor; in player builds Awake destroys it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FocusSelection : UnityEngine.MonoBehaviour {
		public FocusSelection() {
		}

		private void Awake() {
			if( !UnityEngine.Application.isEditor ) {
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
