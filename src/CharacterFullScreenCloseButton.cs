/*
 * Sends a full-screen event that asks listeners to close the character panel when clicked.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO
{
    public class CharacterFullScreenCloseButton : MonoBehaviour {
	
        public void OnClick() {
            FullScreenEvent fsEvent = FullScreenEvent.Instance();
            fsEvent.action = Define.FullScreenAction.CharacterPanelClose;
            fsEvent.Execute();
        }
    }
}
