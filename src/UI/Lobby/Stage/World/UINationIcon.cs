/*
 * Shows or hides one nation button on the world map in response to StageButtonEvent broadcasts,
 * and raises a nation-open event when it is clicked. The icon registers for events in Awake.
 * OnEvent then routes world-open actions to Open, which collects the nation's stages from the
 * normal or event bag and decides visibility from their lock state. Open also lights the new mark
 * when an unlocked stage has never been played.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO.Content.Instance.Bag;
using RALNEZO.Content.Instance;
using EventStage = RALNEZO.Content.Instance.Bag.EventStage;
using NormalStage = RALNEZO.Content.Instance.Bag.NormalStage;

namespace RALNEZO.UI.Lobby.Stage.World
{
    public class UINationIcon : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Chooses which world this icon belongs to, which stage bag Open reads and which action is
        /// sent on click.
        /// </summary>
        public bool isEvent = false;
        public string nationID = string.Empty;
        public GameObject newMark; //未通知
        public GameObject normalBtn;

        /// <summary>
        /// The object is deactivated right after registering, and Unity does not call Start on an
        /// inactive object, so registering any later would leave the icon unable to be shown.
        /// </summary>
        void Awake()
        {
            Evaluation.ASSERT(null != newMark, gameObject.name);
            Evaluation.ASSERT(null != normalBtn, gameObject.name);
            StageButtonEvent.Register(this);//注意，必须放到Awake里
            this.Hide();
        }

        void Start()
        {
            Evaluation.ASSERT(normalBtn);
            Evaluation.ASSERT(newMark);
            UIEventListener.Get(normalBtn).onClick += OnClick;
        }

        void OnDestroy()
        {
            StageButtonEvent.Unregister(this); 
        }

        public void OnEvent(IEvent iEvent)
        {
            // Any other StageButtonEvent action hides the icon; for example, an event icon
            // receiving OpenNormalWorld is hidden.
            if (iEvent is StageButtonEvent)
            {
                StageButtonEvent sEvent = iEvent as StageButtonEvent;
                if (sEvent.action == Define.StageAction.OpenNormalWorld && !this.isEvent)
                {
                    Open(); 
                }
                else if (sEvent.action == Define.StageAction.OpenEventWorld && this.isEvent)
                {
                    Open(); 
                }
                else
                {
                    Hide(); 
                }
            }
        }

        public void Open()
        {
            normalBtn.SetActive(true);

            List<IStage> stages = null;
            if (this.isEvent)
            {
                stages = EventStage.Inst.Collect(nationID); 
            }
            else
            {
                stages = NormalStage.Inst.Collect(nationID); 
            }
            // A nation with no stages stays hidden, so IsLocked never sees an empty list here.
            if (stages.Count == 0)
            {
                Hide();
            }
            else
            {
                //如果是锁住的。就隐藏
                if (IsLocked(stages))
                {
                    Hide();
                }
                else
                {
                    Show();
                    //如果有未玩的。就出现新tip
                    bool hasNew = false;
                    foreach (var iter in stages)
                    {
                        bool isLocked = iter.IsLocked();
                        bool isPlayedNever = iter.IsPlayedNever();
                        if (!isLocked && isPlayedNever)
                        {
                            hasNew = true;
                            break;
                        }
                    }

                    newMark.SetActive(hasNew);
                }
            }

            stages.Clear();
            stages = null; 
        }

        /// <summary>
        /// Returns true only when every stage is locked, so one unlocked stage is enough to show
        /// the icon.
        /// </summary>
        bool IsLocked(List<IStage> stages)
        {
            foreach (var iter in stages)
            {
                if (!iter.IsLocked())
                {
                    return false; 
                }
            }

            return true;
        }

        public void OnClick(GameObject go)
        {
            // The same event object is reused, so the action and ID are set on it before Execute.
            StageButtonEvent sEvent = StageButtonEvent.Instance();
            sEvent.action = this.isEvent ? Define.StageAction.OpenEventNation : Define.StageAction.OpenNormalNation;
            sEvent.natinID = nationID; 
            sEvent.Execute();
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }

}
