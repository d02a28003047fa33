/*
 * Turns a click into a ChattingButtonEvent carrying the action set in the inspector; Awake reports
 * any button left at None.
 */
using UnityEngine;

namespace RALNEZO {
public class ChattingButton : MonoBehaviour {
    public Define.ChattingAction action;

    public ChattingButton() {
    }

#region MonoBehaviour Functions
    void Awake() {
        Evaluation.ASSERT(Define.ChattingAction.None != action, gameObject.name);
    }
#endregion // MonoBehaviour Functions
    public void OnClick() {
        ChattingButtonEvent e = ChattingButtonEvent.Instance();
        e.action = action;
        e.Execute();
    }
}
} // end of namespace
