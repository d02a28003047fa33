/*
 * Drives the achievement panel. On awake it instantiates the daily and main mission sub-panels
 * under panelHolder, then subscribes to lobby and achievement button events. A lobby AchieveOpen
 * shows the panel, raises a DailyMission achievement event so the sub-panels and tabs switch to
 * the daily view, and checks the daily toggle. An achievement ClosePanel hides the panel and
 * passes the close on as a lobby event. Chatting, message and option openings leave it as it is,
 * and any other lobby action closes it.
 */
using UnityEngine;

namespace RALNEZO {
public class AchieveUIManager : DCPanel, EventManager.IHandler {
    public GameObject panelHolder;
    public UIToggle daily;

    MainMissionPanel mainMission;

    public AchieveUIManager() {
    }
#region Default MonoBehaviour
    protected override void _Awake() {
        Evaluation.ASSERT(panelHolder);
        Evaluation.ASSERT(daily);

        LoadSubPanels();

        LobbyButtonEvent.Register(this);
        AchieveButtonEvent.Register(this);
    }
    void LoadSubPanels() {
        string path = "Prefab/UI/01Lobby/04Achieve/";
        Create(path + "DailyMissionPanel.prefab",   "DailyMissionPanel", panelHolder);
        
        var mainMissionObj = Create(path + "MainMissionPanel.prefab",  "MainMissionPanel", panelHolder);
        // Only the main mission component is kept; the daily panel object returned by Create is
        // not held here.
        mainMission = mainMissionObj.GetComponent<MainMissionPanel>();
        Evaluation.ASSERT(mainMission);
    }
    protected override void _OnDestroy() {
        LobbyButtonEvent.Unregister(this);
        AchieveButtonEvent.Unregister(this);
    }
    public void OnEvent(IEvent iEvent) {
        System.Type type = iEvent.GetType();
        if (typeof(LobbyButtonEvent) == type) {
            LobbyButtonEvent e = iEvent as LobbyButtonEvent;
            OpenPanel(e);
        } else if (typeof(AchieveButtonEvent) == type) {
            AchieveButtonEvent e = iEvent as AchieveButtonEvent;
            if (e.action == Define.AchieveAction.ClosePanel) {
                PanelClose();

                // Re-raising the close as a LobbyButtonEvent lets every lobby event handler react
                // to it as well.
                LobbyButtonEvent ee = LobbyButtonEvent.Instance();
                ee.action = Define.LobbyAction.ClosePanel;
                ee.Execute();
            }
        } else {
            Evaluation.ASSERT(false);
        }
    }
#endregion
    void OpenPanel(LobbyButtonEvent evt) {
        switch (evt.action) {
        case Define.LobbyAction.AchieveOpen:
            PanelShow();

            AchieveButtonEvent buttonEvent = AchieveButtonEvent.Instance();
            buttonEvent.action = Define.AchieveAction.DailyMission;
            buttonEvent.Execute();
            daily.value = true;
            break;

        case Define.LobbyAction.ChattingOpen:
        case Define.LobbyAction.MessageOpen:
        case Define.LobbyAction.OptionOpen:
            break;

        default:
            PanelClose();
            break;
        }
    }
    /// <summary>
    /// Each time this show hook runs, it requests the daily mission list from the server.
    /// </summary>
    protected override void _Show() {
        ListDailyMissionReq req = ListDailyMissionReq.Instance();
        RALNEZO.Network.Proxy.Send(req);
    }
}
} // end of namespace
