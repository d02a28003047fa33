/*
 * Waits until the player has taken both the part P_S_001 and the vehicle Car_Near from the message
 * box. Each one's GID is recorded under this tutorial's ID in TutorialProcess. The two flags live
 * on the instance, so the items may arrive in one ContentChanged event or in separate ones. The
 * step completes once both flags are set. Exception reads the list stored under compareID and
 * either reactivates the step, shows a dialog to move on, or terminates the tutorial.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class TakeItem : TutorialActionBase
    {
        /// <summary>
        /// Set when the part or vehicle is seen and never cleared, so each is recorded once per
        /// instance.
        /// </summary>
        private bool takeParts;
        private bool takeVehicle;

        public TakeItem(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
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
                if (cc.contents == Define.Contents.Item ||
                    cc.contents == Define.Contents.VehicleList)
                {
                    ModifyMessageboxRes packet = cc.triggerPacket as ModifyMessageboxRes;
                    // An empty compareID terminates the tutorial here, matching Check, which
                    // treats it as critical.
                    if (string.IsNullOrEmpty(tutorial.compareID))
                    {
                        TerminateTutorial td = TerminateTutorial.Instance();
                        td.ID = null == tutorial ? string.Empty : tutorial.ID;
                        td.type = null == tutorial ? string.Empty : tutorial.type;
                        td.exceptionPos = "TakeItem";
                        td.Execute();

                        return;
                    }
                   
                    // A change not caused by a ModifyMessageboxRes casts to null and carries no
                    // items to inspect.
                    if (null == packet)
                    {
                        return;
                    }
                    if (!takeParts)
                    {
                        // Only the first matching part in the packet is recorded.
                        foreach (var item in packet.item)
                        {
                            if (0 == item.id.CompareTo("P_S_001"))
                            {
                                Singleton<TutorialProcess>.Inst.Add(this.tutorial.ID, item.gid.ToString(), true);
                                takeParts = true;
                                break;
                            }
                        }
                    }
                    if (!takeVehicle)
                    {
                        if (null != packet.car && !string.IsNullOrEmpty(packet.car.id))
                        {
                            if (0 == packet.car.id.CompareTo("Car_Near"))
                            {
                                Singleton<TutorialProcess>.Inst.Add(this.tutorial.ID, packet.car.gid.ToString(), true);
                                takeVehicle = true;
                            }
                        }
                    }
                }

                // Checked after every ContentChanged, so the step completes on the event that sets
                // the second flag.
                if (takeParts && takeVehicle)
                {
                    Execute();
                }
            }
        }

        /// <summary>
        /// Returns false only when exactly two bag messages have GIDs in the recorded list, so
        /// Exception reactivates the step; otherwise it returns true. A missing tutorial, empty
        /// compareID or missing recorded list sets isCritical, which makes Exception terminate the
        /// tutorial.
        /// </summary>
        private bool Check()
        {
            if (isNullOrEmpty() || string.IsNullOrEmpty(tutorial.compareID))
            {
                this.isCritical = true;
                return true;
            }

            List<string> gift;
            if (!Singleton<TutorialProcess>.Inst.Get(tutorial.compareID, out gift))
            {
                this.isCritical = true;
                return true;
            }

            //유저가 가진 데이터에서 찾음.
            int count = 0;
            // Find stops at its first hit, so each message counts at most once. With recorded GIDs
            // 101 and 102 and bag GIDs 101, 102 and 300, count is 2; if only 101 remains, count is
            // 1 and Check returns true.
            foreach (var item in Content.Instance.Bag.Message.Inst)
            {
                gift.Find(gid =>
                    {
                        string stockGID = item.stock.GID.ToString();
                        if (0 == string.Compare(stockGID, gid))
                        {
                            ++count;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    });
            }

            if (count == 2)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        public override void Exception()
        {
            // True without isCritical means the two gifts are not both in the bag; the dialog
            // opens, and its skip button then reports the step executed.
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
                    td.exceptionPos = "TakeItem";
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
