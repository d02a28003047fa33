/*
 * Shows or hides the event, new and daily-mission badge sprites on one lobby button. Every
 * instance listens for BubblePopupAction but reacts only to events whose action matches its own,
 * so many buttons can share one event stream. Start hides all three badges. The click trigger is
 * the object itself unless another is assigned. When onceViewNew is set, a click clears a visible
 * New badge.
 */
using System;
using UnityEngine;

namespace RALNEZO {
public class BubblePopup : MonoBehaviour, EventManager.IHandler {
    public Define.LobbyAction action;
    public UISprite bubbleEvent;
    public UISprite bubbleNew;
    public UISprite bubbleDaily;
    public Boolean onceViewNew = false;
    
    public GameObject trigger;
    
#region MonoBehaviour Functions
    void Awake() {
        // An instance left at None is reported together with its object name.
        Evaluation.ASSERT(Define.LobbyAction.None != action, gameObject.name);
        
        BubblePopupAction.Register(this);
        
        // Resolving trigger before subscribing guarantees the click listener always has an object
        // to attach to and detach from.
        if (null == trigger) {
            trigger = this.gameObject;
        }
        
        UIEventListener.Get(trigger).onClick += ClickButton;
    }
    
    public void Start() {
        ShowBubbleImage(false, Define.BubbleImageType.InGameEvent);
        ShowBubbleImage(false, Define.BubbleImageType.New);
        ShowBubbleImage(false, Define.BubbleImageType.DailyMission);
    }
    
    void OnDestroy() {
        UIEventListener.Get(trigger).onClick -= ClickButton;
        
        BubblePopupAction.Unregister(this);
        action      = Define.LobbyAction.None;
        bubbleEvent = null;
        bubbleNew   = null;
        bubbleDaily = null;
    }
#endregion //MonoBehaviour Functions
#region EventManager.IHandler methods
    public void OnEvent(IEvent iEvent) {
        // The exact type is compared, so subclasses of BubblePopupAction are ignored as well.
        if (typeof(BubblePopupAction) != iEvent.GetType()) {
            return;
        }
        
        BubblePopupAction e = iEvent as BubblePopupAction;
        
        if (e.action != action) {
            return;
        }
        ShowBubbleImage(e.imageVisible, e.imageType);
    }
#endregion // EventManager.IHandler methods
    // Popup의 각 Element의 활성, 비활성 세팅
    public void ShowBubbleImage(bool show, Define.BubbleImageType type) {
        // 인게임 이벤트
        if (Define.BubbleImageType.InGameEvent == type) {
            // An unassigned badge is skipped, so a button can carry any subset of the three
            // sprites; any type other than InGameEvent or New is treated as the daily mission
            // badge.
            if (null == bubbleEvent) {
                return;
            }
            bubbleEvent.enabled = show;
        } else if (Define.BubbleImageType.New == type) {
            if (null == bubbleNew) {
                return;
            }
            bubbleNew.enabled = show;
        } else {
            // 일일 미션
            if (null == bubbleDaily) {
                return;
            }
            bubbleDaily.enabled = show;
        }
    }

    void ClickButton(GameObject go) {
        if (onceViewNew && null != bubbleNew && bubbleNew.enabled) {
            bubbleNew.enabled = false;
        }
    }
}
} // end of namespace
