/*
 * Keeps the daily and main mission tabs in step with AchieveButtonEvent. It registers for that
 * event on Awake and unregisters on OnDestroy. On a DailyMission or MainMission action it checks
 * the chosen toggle and swaps which tab shows its first child. Other actions, such as ClosePanel,
 * leave both tabs unchanged.
 */
using UnityEngine;

namespace RALNEZO {
public class AchieveToggleButton : MonoBehaviour, EventManager.IHandler {
    public UIToggle dailyMission;
    public UIToggle mainMission;

    public AchieveToggleButton() {
    }

#region MonoBehaviour Functions
    void Awake() {
        Evaluation.ASSERT(dailyMission);
        Evaluation.ASSERT(mainMission);

        AchieveButtonEvent.Register(this);
    }

    void OnDestroy() {
        AchieveButtonEvent.Unregister(this);
    }
#endregion // MonoBehaviour Functions
#region EventManager.IHandler methods
    public void OnEvent(IEvent iEvent) {
        if (iEvent is AchieveButtonEvent) {
            AchieveButtonEvent e = iEvent as AchieveButtonEvent;
            switch (e.action) {
            case Define.AchieveAction.DailyMission:
                dailyMission.value = true;
                SetActive(dailyMission.transform, false);
                SetActive(mainMission.transform, true);
                break;

            case Define.AchieveAction.MainMission:
                mainMission.value = true;
                SetActive(dailyMission.transform, true);
                SetActive(mainMission.transform, false);
                break;
            }
        }
    }
#endregion // EventManager.IHandler methods
    /// <summary>
    /// Shows or hides a tab's first child, so the selected tab hides it and the other tab shows it.
    /// </summary>
    void SetActive(Transform trans, bool active) {
        if (null != trans.GetChild(0)) {
            var go = trans.GetChild(0).gameObject; 
            go.SetActive(active);
        } 
    }
}
} // end of namespace
