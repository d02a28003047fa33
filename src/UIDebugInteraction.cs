/*
 * A debug overlay that spawns short-lived popups describing what produced score, mito or booster
 * charge. Awake schedules the object's own destruction, and OnDestroy unregisters the events that
 * Start registers. When the showScoreMitoBooster debug flag is set, OnEvent maps each event, or
 * the event that triggered it, to a message and amounts. Show then clones sourceWidget with a
 * two-second SelfDestroy. Each popup has optional child labels named score, mito and boost, and a
 * zero amount hides its label.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class UIDebugInteraction : MonoBehaviour, EventManager.IHandler
    {
        public GameObject sourceWidget;        

        void Awake()
        {
            Destroy(gameObject);
        }

        void Start()
        {
            ComboOnDangerousDrive.Register(this);
            ComboOnHighSpeed.Register(this);

            DriftInput.Register(this);

            IngameScoreAdded.Register(this);
            IngameMitoAdded.Register(this);
        }

        void OnDestroy()
        {
            ComboOnDangerousDrive.Unregister(this);
            ComboOnHighSpeed.Unregister(this);
            DriftInput.Unregister(this);
            IngameScoreAdded.Unregister(this);
            IngameMitoAdded.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            // With the debug flag off, nothing is shown at all.
            if (Pref.Inst.debug.showScoreMitoBooster == false)
                return;

            // Booster popups take their amount from the Pref.Inst.interAct.boosterCharge settings
            // rather than from the event.
            if (iEvent is ComboOnDangerousDrive)
            {
                Show("아슬아슬!", 0, 0, Pref.Inst.interAct.boosterCharge.onDangeroudDrive);
            }
            else if (iEvent is ComboOnHighSpeed)
            {
                // This only counts while PlayerStock exists and reports reverse driving; otherwise
                // the event shows nothing.
                if (null != PlayerStock.Inst && PlayerStock.Inst.reverseDrive)
                    Show("고속 역주행!", 0, 0, Pref.Inst.interAct.boosterCharge.highSpeedInversePerSec);
            }
            else if (iEvent is DriftInput)
            {
                var evt = iEvent as DriftInput;
                // Bad drifts and any other input fall through with no popup.
                switch (evt.input)
                {
                    case Define.UserInput.NormalDrift:
                        Show("굿 드리프트!", 0, 0, Pref.Inst.interAct.boosterCharge.onNormalDrift);
                        break;
                    case Define.UserInput.PerfectDrift:
                        Show("퍼팩트 드리프트!", 0, 0, Pref.Inst.interAct.boosterCharge.onPerfectDrift);
                        break;

                }
            }
            else if (iEvent is IngameMitoAdded)
            {
                var evt = iEvent as IngameMitoAdded;

                // Mito and score popups are labelled by the triggerEvent that caused the addition.
                // Triggers not listed here show nothing.
                if (evt.triggerEvent is HUVDestroyed)
                {
                    Show("HUV 체포!", 0, evt.add, 0);
                }
                else if (evt.triggerEvent is DriftInput)
                {
                    var driftInput = evt.triggerEvent as DriftInput;
                    switch (driftInput.input)
                    {
                        case Define.UserInput.NormalDrift:
                            Show("굿 드리프트!", 0, evt.add, 0);
                            break;
                        case Define.UserInput.PerfectDrift:
                            Show("퍼팩트 드리프트!", 0, evt.add, 0);
                            break;

                    }
                }
                else if (evt.triggerEvent is PlayerTouchCoinBox)
                {
                    Show("코인 박스!", 0, evt.add, 0);
                }
            }
            else if (iEvent is IngameScoreAdded)
            {
                var evt = iEvent as IngameScoreAdded;
                if (evt.triggerEvent is DriftInput)
                {
                    var driftInput = evt.triggerEvent as DriftInput;
                    switch (driftInput.input)
                    {
                        case Define.UserInput.NormalDrift:
                            Show("굿 드리프트!", evt.add, 0, 0);
                            break;
                        case Define.UserInput.PerfectDrift:
                            Show("퍼팩트 드리프트!", evt.add, 0, 0);
                            break;

                    }
                }
                else if (evt.triggerEvent is HUVDestroyed)
                {
                    Show("HUV 체포!", evt.add, 0, 0);
                }
                else if (evt.triggerEvent is ComboSuccess)
                {
                    // Combo successes show only the score value, with an empty message.
                    Show(string.Empty, evt.add, 0, 0);
                }
            }
        }

        void Show(string msg, long score, long mito, long boost)
        {
            // Each popup is a fresh clone under this object rather than a pooled one. The
            // SelfDestroy component, given a lifeTime of 2, handles its removal.
            var spawned = NGUITools.AddChild(gameObject, sourceWidget);

            var killTimer = spawned.AddComponent<SelfDestroy>();
            killTimer.lifeTime = 2f;
            
            var label = spawned.GetComponent<UILabel>();
            if (null != label)
            {
                label.text = msg;
            }

            SetValueText(spawned, "score", score);
            SetValueText(spawned, "mito", mito);
            SetValueText(spawned, "boost", boost);

            spawned.SetActive(true);
        }

        void SetValueText(GameObject go, string name, long value)
        {
            // A missing child is skipped silently.
            var t = go.transform.FindChild(name);
            if (null == t)
                return;

            // A zero value hides the child, so a popup shows only the amounts that apply. For
            // example, score 120 with mito and boost at 0 leaves just the score label.
            if (value == 0)
            {
                t.gameObject.SetActive(false);
                return;
            }

            var l = t.GetComponent<UILabel>();
            if (null == l)
                return;

            l.text = value.ToString();
        }
    }
}
