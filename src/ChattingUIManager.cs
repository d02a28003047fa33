/*
 * Shows the chatting panel on a lobby ChattingOpen event and hides it on a chatting ClosePanel
 * event. It registers for both event types on awake and unregisters on destroy.
 */
using System;
using UnityEngine;

namespace RALNEZO {
public class ChattingUIManager : DCPanel, EventManager.IHandler {
    public ChattingUIManager() {
    }

#region Default MonoBehaviour
    protected override void _Awake() {
        LobbyButtonEvent.Register(this);
        ChattingButtonEvent.Register(this);
    }
    protected override void _OnDestroy() {
        LobbyButtonEvent.Unregister(this);
        ChattingButtonEvent.Unregister(this);
    }
    public void OnEvent(IEvent iEvent) {
        System.Type type = iEvent.GetType();
        if (typeof(LobbyButtonEvent) == type) {
            LobbyButtonEvent e = iEvent as LobbyButtonEvent;
            if (Define.LobbyAction.ChattingOpen == e.action) {
                PanelShow();
            }
        } else if (typeof(ChattingButtonEvent) == type) {
            ChattingButtonEvent e = iEvent as ChattingButtonEvent;
            if (e.action == Define.ChattingAction.ClosePanel) {
                PanelClose();
            }
        } else {
            // Only the two registered event types are expected, so any other type reaching this
            // handler trips the assertion.
            Evaluation.ASSERT(false);
        }
    }
#endregion
}
} // end of namespace
