/*
 * On click, fires a manual PauseGame event that opens the pause, then a ConsoleEvent that closes
 * the console. Each event is taken from its Instance and run with Execute.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class PauseButton : MonoBehaviour
    {
        public void OnClick()
        {
            {
                var evt = PauseGame.Instance();
                evt.pauseType = Define.PauseAction.Open;
                evt.manual = true;
                evt.pause = true;
                evt.Execute();
            }

            {
                var evt = ConsoleEvent.Instance();
                evt.consoleType = Define.ConsoleAction.Close;
                evt.Execute();
            }
        }
    }
}
