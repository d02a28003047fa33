/*
 * Lists main missions grouped by type. There is one MissionWidget per mission type, keyed in
 * missionCat, holding every mission of that type. Refresh walks the mission bag, creating a widget
 * the first time a type appears and adding later missions of that type to it, then refreshes every
 * widget. It listens for content changes from reward and list responses, and for the achievement
 * tab event. When MainMission is chosen, that event brings the panel forward and raises its scroll
 * depth; otherwise it pushes both back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO {
public class MainMissionPanel : SubPanel, EventManager.IHandler {
    public UIScrollView scroll;
    public UIGrid grid;
    public GameObject prefab;
    
    Dictionary<string, MissionWidget> missionCat = new Dictionary<string, MissionWidget>();

    public MainMissionPanel() {
    }

    protected override void _Awake() {
        Evaluation.ASSERT(scroll);
        Evaluation.ASSERT(grid);
        Evaluation.ASSERT(prefab);
        prefab.SetActive(false);

        AchieveButtonEvent.Register(this);
        ContentChanged.Register(this);
    }
    protected override void _OnDestroy() {
        AchieveButtonEvent.Unregister(this);
        ContentChanged.Unregister(this);
        missionCat.Clear();
        missionCat = null;
        scroll = null;
        grid = null;
        prefab = null;
    }
#region EventManager.IHandler implementation 
    public void OnEvent(IEvent iEvent) {
        if (iEvent is ContentChanged) {
            ContentChanged e = iEvent as ContentChanged;
            // A reward response redraws the whole list only when its error code is 0.
            if (e.triggerPacket is RewardMainMissionRes) {
                RewardMainMissionRes p = e.triggerPacket as RewardMainMissionRes;
                if (p.errorcode == 0) {
                    Refresh();
                    Reposition();
                }
            } else if (e.triggerPacket is ListMainMissionRes) {
                if (e.contents == Define.Contents.MainMissionList) {
                    Refresh();
                    Reposition();
                } else if (e.contents == Define.Contents.MainMission) {
                    MissionWidget widget = Find(e.iContent as Content.Instance.Mission);
                    if (null != widget) {
                        widget.Refresh();
                        Reposition();
                    }
                }
            }
        } else if (typeof(AchieveButtonEvent) == iEvent.GetType()) {
            AchieveButtonEvent e = iEvent as AchieveButtonEvent;
            
            switch (e.action) {
            case Define.AchieveAction.MainMission:
                MoveForward(true);
                scroll.panel.depth = panel.depth + 1;
                Refresh();
                Reposition();
                break;

            default:
                MoveForward(false);
                scroll.panel.depth = panel.depth - 1;
                break;
            }
        }
    }
#endregion
    void Refresh() {
        Content.Instance.Bag.Mission bag = Content.Instance.Bag.Mission.Inst;
        foreach (Content.Instance.Mission mission in bag) {
            // Only active missions with dayID 0 are listed here; daily missions belong to
            // DailyMissionPanel.
            if (false == mission.IsActMission || 0 != mission.stock.dayID) {
                continue;
            }
            MissionWidget widget = null;
            if (!missionCat.TryGetValue(mission.Type, out widget)) {
                widget = Create(mission);
                missionCat.Add(mission.Type, widget);
            } else {
                // MissionWidget.Add drops a mission whose endValue that widget already holds, so
                // repeated Refresh calls do not duplicate entries.
                widget.Add(mission);
            }
        }

        foreach (var pair in missionCat) {
            pair.Value.Refresh();
        }
    }
    
    MissionWidget Find(Content.Instance.Mission mission) {
        if (mission == null) {
            return null;
        }
        
        MissionWidget found = null;
        if (!missionCat.TryGetValue(mission.Type, out found)) {
            Dev.Log.Warning("Can not find Mission!");
        }

        return found;
    }
    
    MissionWidget Create(Content.Instance.Mission mission) {
        GameObject widgetObject = NGUITools.AddChild(grid.gameObject, prefab);
        Evaluation.ASSERT(widgetObject);
        // Unlike daily rows, a main mission row is activated as soon as it is created.
        widgetObject.SetActive(true);
        
        MissionWidget widget = widgetObject.GetComponent<MissionWidget>();
        Evaluation.ASSERT(widget);
        widget.Open(mission);

        UIDragScrollView drag = widgetObject.GetComponent<UIDragScrollView>();
        Evaluation.ASSERT(drag);
        drag.scrollView = scroll;
		
		BoxCollider collider = widgetObject.GetComponent<BoxCollider>();
		Evaluation.ASSERT(collider);
        collider.size = new Vector3(grid.cellWidth, grid.cellHeight);

        widgetObject.name = mission.stock.flyweight.Type;
        return widget;
    }
    void Reposition() {
        grid.sorted = true;
        grid.sortFun = MissionWidget.Sorter;
        grid.Reposition();
        scroll.ResetPosition();
    }
}
} // end of namespace
