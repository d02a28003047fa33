/*
 * Lists daily missions as widgets in a scrolling grid. It caches one MissionWidget per mission ID
 * and creates widgets lazily from the shared mission bag when the daily tab is chosen. When a
 * daily mission list response changes the content, it refreshes the existing widgets. Choosing
 * another tab moves the panel back and drops its scroll panel below it. Reposition sorts the grid
 * with MissionWidget.Sorter and then resets the scroll.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO {
public class DailyMissionPanel : SubPanel, EventManager.IHandler {
    public UIScrollView scroll;
    public UIGrid grid;
    public GameObject prefab;

    Dictionary<string, MissionWidget> missionDic = new Dictionary<string, MissionWidget>();

    public DailyMissionPanel() {
    }

    protected override void _Awake() {
        Evaluation.ASSERT(scroll);
        Evaluation.ASSERT(grid);
        Evaluation.ASSERT(prefab);
        // The template is hidden so that only cloned rows appear in the grid.
        prefab.SetActive(false);

        AchieveButtonEvent.Register(this);
        ContentChanged.Register(this);
    }
    protected override void _OnDestroy() {
        AchieveButtonEvent.Unregister(this);
        ContentChanged.Unregister(this);
        missionDic.Clear();
        missionDic = null;
        scroll = null;
        grid = null;
        prefab = null;
    }
    public void OnEvent(IEvent iEvent) {
        if (iEvent is AchieveButtonEvent) {
            AchieveButtonEvent e = iEvent as AchieveButtonEvent;
            
            switch (e.action) {
            case Define.AchieveAction.DailyMission:
                MoveForward(true);
                // The scroll panel goes one depth above the panel when shown and one below when
                // hidden, which puts the list in front of or behind it.
                scroll.panel.depth = panel.depth + 1;
                Init();
                Reposition();
                break;

            default:
                MoveForward(false);
                scroll.panel.depth = panel.depth - 1;
                break;
            }
        } else if (iEvent is ContentChanged) {
            ContentChanged e = iEvent as ContentChanged;
            // Only changes caused by a ListDailyMissionRes redraw rows, and Refresh updates only
            // cached widgets; missions new to the bag appear only on the next DailyMission tab
            // event.
            if (e.triggerPacket is ListDailyMissionRes) {
                Define.Contents contents = e.contents;
                if (contents == Define.Contents.DailyMissionList || contents == Define.Contents.DailyMission) {
                    Refresh();
                    Reposition();
                }
            }
        }
    }
    void Refresh() {
        foreach (KeyValuePair<string, MissionWidget> pair in missionDic) {
            pair.Value.Refresh();
        }
    }
	void Init() {
        Content.Instance.Bag.Mission bag = Content.Instance.Bag.Mission.Inst;
        int order = 1;
        foreach (var iter in bag) {
            // Missions with dayID 0 are left to MainMissionPanel, which lists only those.
            if (iter.stock.dayID == 0) {
                continue;
            }

            MissionWidget widget = null;
            if (false == missionDic.TryGetValue(iter.stock.ID, out widget)) {
                // order counts only newly created widgets, starting at 1, so the first new daily
                // row takes reward box rb_dailymission_1, the second rb_dailymission_2, and so on.
                widget = Create(iter, order++);
                missionDic.Add(iter.stock.ID, widget);
            }

            widget.Refresh();
            widget.gameObject.SetActive(true);
        }
    }

    MissionWidget Create(Content.Instance.Mission mission, int order) {
        Content.Flyweight.Mission fmission = mission.stock.flyweight;
        
        // The flyweight's gift list is rebuilt from the box for this position, so a box ID missing
        // from the pool leaves the mission with no shown reward.
        fmission.Gifts.Clear();
        
        string boxID = "rb_dailymission_" + order;
        Content.Flyweight.RandomBox randomBox;
        if (Content.Flyweight.RandomBox.POOL.Get(boxID, out randomBox)) {
            Gift gift = Gift.Create(randomBox);
            if (gift != null) {
                fmission.Gifts.Add(gift);
            }
        }

        GameObject widgetObject = NGUITools.AddChild(grid.gameObject, prefab);
		Evaluation.ASSERT(widgetObject);
        // The row stays hidden until Init activates it after its first refresh.
        widgetObject.SetActive(false);
		
		MissionWidget widget = widgetObject.GetComponent<MissionWidget>();
		Evaluation.ASSERT(widget);
		widget.Open(mission);
		
		UIDragScrollView drag = widgetObject.GetComponent<UIDragScrollView>();
		Evaluation.ASSERT(drag);
		drag.scrollView = scroll;
		
		BoxCollider collider = widgetObject.GetComponent<BoxCollider>();
		Evaluation.ASSERT(collider);
        collider.size = new Vector3(grid.cellWidth, grid.cellHeight);

		widgetObject.name = "DaliyMission";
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
