/*
 * Every frame on Android or in the Windows editor, fires EscapeState when Escape, which also
 * reports Android's back button, is released.
 */
using UnityEngine;

namespace RALNEZO
{
	public class EscapeStateController : MonoBehaviour {

		private void Update () {
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor ) {
				
				if(Input.GetKeyUp (KeyCode.Escape)) {
					EscapeState.EXECUTE ();
				}
			}
		}
	}
}
