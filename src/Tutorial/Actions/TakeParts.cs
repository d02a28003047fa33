/*
 * Waits for a message-box item whose ID equals the tutorial's contentsID, records its GID under
 * this tutorial's ID and completes the step. Exception checks the GIDs recorded under compareID.
 * If a bag message with one of those GIDs still holds a gift with that ID, the step is
 * reactivated. Otherwise a dialog lets the player move on, or the tutorial is terminated when the
 * tutorial data is incomplete.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using System.Collections.Generic;

namespace RALNEZO.Tutorial.Actions
{
    public class TakeParts : TutorialActionBase
    {
        public TakeParts(Flyweight.Tutorial fly, UIPanel tutorialPanel, UnityEngine.Transform rootHolder, UIArrow arrow)
        {
            this.tutorial = fly;
            this.panel = tutorialPanel;
            this.holder = rootHolder;
            this.uiArrow = arrow;
        }

        public override void OnEvent(IEvent iEvent)
        {
            if (iEvent is ContentChanged)
            {
                ContentChanged cc = iEvent as ContentChanged;
                // Vehicle list changes are ignored.
                if (cc.contents != Define.Contents.Item)
                    return;

                if (cc.triggerPacket is ModifyMessageboxRes)
                {
                    ModifyMessageboxRes packet = cc.triggerPacket as ModifyMessageboxRes;
                    if (string.IsNullOrEmpty(tutorial.compareID))
                    {
                        TerminateTutorial td = TerminateTutorial.Instance();
                        td.ID = null == tutorial ? string.Empty : tutorial.ID;
                        td.type = null == tutorial ? string.Empty : tutorial.type;
                        td.exceptionPos = "TakeParts";
                        td.Execute();

                        return;
                    }

                    // Completes on the first matching item; later items in the same packet are not
                    // recorded.
                    foreach (var item in packet.item)
                    {
                        if (0 == item.id.CompareTo(tutorial.contentsID))
                        {
                            Singleton<TutorialProcess>.Inst.Add(this.tutorial.ID, item.gid.ToString(), true);
                            Execute();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True means no matching gift is waiting in the bag. isCritical is set only for missing
        /// tutorial data or an empty compareID, not for a missing recorded list, which leads to the
        /// move-on dialog.
        /// </summary>
        private bool Check()
        {
            if (isNullOrEmpty() || string.IsNullOrEmpty(tutorial.compareID))
            {
                //build fail
                this.isCritical = true;
                return true;
            }

            //시뮬레이션 이벤트이기 때문에 네트워크 테이블에 없음.
            List<string> gift;
            if (!Singleton<TutorialProcess>.Inst.Get(tutorial.compareID, out gift))
            {
                //시뮬레이션 도중에 받은 선물을 찾지 못함.
                return true;
            }


            //스트리밍 선물 체크
            foreach (var item in Content.Instance.Bag.Message.Inst)
            {
                foreach (var gid in gift)
                {
                    // Recorded GIDs are strings, so each is parsed before comparing with the
                    // numeric stock GID.
                    if (item.stock.GID == long.Parse(gid))
                    {
                        //선물을 찾음, 지급되었음
                        if (0 == item.stock.gift.id.CompareTo(tutorial.contentsID))
                        {
                            return false;
                        }
                    }
                }
            }
           
            // No recorded gift with contentsID remains in the bag.
            return true;
        }

        public override void Exception()
        {
            if (Check())
            {
                if (!this.isCritical)
                {
                    string message = "You received a Reward. Start next step...";
                    NPCDialog.Inst.Open(this.tutorial.ID, string.Empty, message, panel.depth, holder);
                }
                else
                {
                    TerminateTutorial td = TerminateTutorial.Instance();
                    td.ID = null == tutorial ? string.Empty : tutorial.ID;
                    td.type = null == tutorial ? string.Empty : tutorial.type;
                    td.exceptionPos = "TakeParts";
                    td.Execute();
                }
            }
            else
            {
                ActivateTutorial at = ActivateTutorial.Instance();
                at.ID = this.tutorial.ID;
                at.type = this.tutorial.type;
                at.Execute();
            }
        }
    }
}
