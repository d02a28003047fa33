/*
 * Turns one tutorial step at a time into a running action object and routes gameplay events to it.
 * TutorialManager calls StartTutorial with the current step. "Talk" and "Button" steps only open
 * an NPC dialog or announce the step through ActivateTutorial, while each other known type string
 * builds its action class and calls Exception and then Init on it. The constructor registers for a
 * fixed set of gameplay events and Dispose unregisters the same set, so the handlers stay
 * registered until Dispose runs. Both event forwarding and step start stop while the tutorial is
 * finished or a scenario is enabled.
 */
using UnityEngine;

namespace RALNEZO
{
	using Content;
	using Content.Flyweight;
	using Tutorial.Actions;
	using Restraint = RALNEZO;

    public class TutorialReceiver : EventManager.IHandler
    {
		#region Field
		/// <summary>
		/// Action for the running step; it is null before the first step and during Talk and Button
		/// steps, and only one action exists at a time.
		/// </summary>
		private TutorialActionBase curTutorial = null;
        /// <summary>
        /// Type strings that StartTutorial compares against Tutorial.type; a type with no matching
        /// branch ends the step through TerminateTutorial.
        /// </summary>
        public static class TutorialConsts
        {
            public const string Button = "Button";
            public const string BuyFirstCar = "BuyFirstCar";
            public const string BuyFirstCharacter = "BuyFirstCharacter";
            public const string EndDrift = "EndDrift";
            public const string EndDriftBooster = "EndDriftBooster";
            public const string FindDriftCorner = "FindDriftCorner";
            public const string FindHUV = "FindHUV";
            public const string OnPerfectDirftZone = "OnPerfectDirftZone";
            public const string SelectCar = "SelectCar";
            public const string SelectCharacter = "SelectCharacter";
            public const string SelectHelper = "SelectHelper";
            public const string StartFirstStage = "StartFirstStage";
            public const string StartDrift = "StartDrift";
            public const string SelectBaseCar = "SelectBaseCar";
            public const string SelectMaterialCar = "SelectMaterialCar";
            public const string SynthesisStart = "SynthesisStart";
            public const string SynthesisEnd = "SynthesisEnd";
            public const string Talk = "Talk";
            public const string TakeItem = "TakeItem";
            public const string TakeParts = "TakeParts";
            public const string TakeVehicle = "TakeVehicle";
            public const string UsebleBoosterStart = "UsebleBoosterStart";
            public const string UsebleBoosterEnd = "UsebleBoosterEnd";
            public const string GameOver = "GameOver";
        }
		#endregion

		#region Function

		/// <summary>
		/// Registration starts at construction, so events can reach OnEvent before any step begins;
		/// with curTutorial null they only go through the RunOutFuel check.
		/// </summary>
		public TutorialReceiver()
        {
            ContentChanged.Register(this);
            StageButtonEvent.Register(this);
            NPCVehicleSpawned.Register(this);
            YouCanDrift.Register(this);
            DriftInput.Register(this);
            PlayerCollision.Register(this);
            Restraint.EndDrift.Register(this);
            Restraint.BoostEnd.Register(this);    // 부스터 발동 끝날 때 사용.
            GoToLobby.Register(this);

            SynthesisState.Register(this);
            Restraint.RunOutFuel.Register(this);
        }   // end constructor

        public void Dispose()
        {
            ContentChanged.Unregister(this);
            StageButtonEvent.Unregister(this);
            NPCVehicleSpawned.Unregister(this);
            YouCanDrift.Unregister(this);
            DriftInput.Unregister(this);
            PlayerCollision.Unregister(this);
            Restraint.EndDrift.Unregister(this);
            Restraint.BoostEnd.Unregister(this);
            GoToLobby.Unregister(this);
            SynthesisState.Unregister(this);
            Restraint.RunOutFuel.Unregister(this);

            // The running action is disposed the same way StartTutorial disposes one it replaces.
            if (null != this.curTutorial)
            {
                this.curTutorial.Dispose();
            }   // end if
            this.curTutorial = null;
        }   // end method

        public void OnEvent(IEvent iEvent)
        {
            // Nothing is forwarded while a scenario runs, so scenario steps never drive tutorial
            // actions.
            if (TutorialProcess.Inst.IsFinish || ScenarioProcess.Inst.IsEnable) return;

            if (null != curTutorial)
            {
                // The current action receives every registered event type without filtering.
                curTutorial.OnEvent(iEvent);
            }   // end if

            // With DontIngameOver set, running out of fuel also raises PlayerPassCheckPoint, after
            // the action has seen the event.
            if (iEvent is Restraint.RunOutFuel &&
                TutorialProcess.Inst.ignore.DontIngameOver)
            {
                PlayerPassCheckPoint.EXECUTE();
            }
        }   // end method

        public void StartTutorial(Content.Flyweight.Tutorial tutorial, UIPanel panel, Transform holder, UIArrow arrow)
        {
            // Same guard as OnEvent, so a call during a scenario or after the end does nothing; a
            // null step is ignored too.
            if (TutorialProcess.Inst.IsFinish || ScenarioProcess.Inst.IsEnable) return;
            if (null == tutorial) return;

            // The previous action is disposed first, so Talk and Button steps also leave no action
            // behind.
            if (null != curTutorial)
            {
                curTutorial.Dispose();
                curTutorial = null;
            }   // end if

            Restraint.ActivateTutorial eventSender = null;

            // Talk and Button steps create no action: the step ends only when the manager receives
            // ExecutedTutorial for its ID.
            if (0 == tutorial.type.CompareTo("Talk"))
            {
                // The dialog takes the overlay panel's depth and is parented under the holder.
                NPCDialog.Inst.Open(tutorial.ID, tutorial.npc, tutorial.content, panel.depth, holder);
                Dev.Log.Warning("Tutorial Play( NPC ) : " + tutorial.ID);

                eventSender = Restraint.ActivateTutorial.Instance();
                eventSender.ID = tutorial.ID;
                eventSender.type = tutorial.type;
                eventSender.Execute();

                return;
            }
            else if (0 == tutorial.type.CompareTo("Button"))
            {
                eventSender = Restraint.ActivateTutorial.Instance();
                eventSender.ID = tutorial.ID;
                eventSender.type = tutorial.type;
                eventSender.Execute();

                curTutorial = null;

                Dev.Log.Warning("Tutorial Play( button ) : " + tutorial.ID);

                return;
            }   // end if~else

            // Each type string is compared in turn with CompareTo, and the first equal one builds
            // its action from the step, panel, holder and arrow.
            if (0 == tutorial.type.CompareTo(TutorialConsts.BuyFirstCar))
            {
                curTutorial = new BuyFirstCar(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.BuyFirstCharacter))
            {
                curTutorial = new BuyFirstCharacter(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SelectCar))
            {
                curTutorial = new SelectFirstCar(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SelectCharacter))
            {
                curTutorial = new SelectFirstCharacter(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.StartFirstStage))
            {
                curTutorial = new StartFirtsStage(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.FindHUV))
            {
                curTutorial = new FindHUV(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.FindDriftCorner))
            {
                curTutorial = new FindDriftCorner(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.OnPerfectDirftZone))
            {
                curTutorial = new OnPerfectDriftZone(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.StartDrift))
            {
                curTutorial = new Tutorial.Actions.StartDrift(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.EndDrift))
            {
                curTutorial = new PerfectDriftEnd(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.EndDriftBooster))
            {
                curTutorial = new DriftBoosterEnd(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.UsebleBoosterStart))
            {
                curTutorial = new UsebleBoosterStart(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.UsebleBoosterEnd))
            {
                curTutorial = new UsebleBoosterEnd(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.GameOver))
            {
                curTutorial = new InGameOver(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.TakeParts))
            {
                curTutorial = new TakeParts(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.TakeVehicle))
            {
                curTutorial = new TakeVehicle(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.TakeItem))
            {
                curTutorial = new TakeItem(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo("EquipParts1"))
            {
                curTutorial = new EquipParts1(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo("EquipParts2"))
            {
                curTutorial = new EquipParts2(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo("EquipParts3"))
            {
                curTutorial = new EquipParts3(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo("EquipParts4"))
            {
                curTutorial = new EquipParts3(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SelectBaseCar))
            {
                curTutorial = new SelectBaseCar(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SelectMaterialCar))
            {
                curTutorial = new SelectMaterialCar(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SynthesisStart))
            {
                curTutorial = new SynthesisStart(tutorial, panel, holder, arrow);
            }
            else if (0 == tutorial.type.CompareTo(TutorialConsts.SynthesisEnd))
            {
                curTutorial = new SynthesisEnd(tutorial, panel, holder, arrow);
            }
            else
            {
                // An unknown type raises TerminateTutorial carrying the type, which
                // TutorialManager logs before unpausing, removing the mask and deactivating.
                // curTutorial is already null here because the previous action was cleared.
                Restraint.TerminateTutorial terminate = Restraint.TerminateTutorial.Instance();
                terminate.ID = tutorial.ID;
                terminate.exceptionPos = "TutorialReciver";
                terminate.type = tutorial.type;
                terminate.Execute();
                return;
            }   // end if~else

            // Exception is called on each newly built action before Init.
            curTutorial.Exception();
            if (null != curTutorial)
            {
                curTutorial.Init();
            }   // end if

            Dev.Log.Warning("Tutorial Play( Action waiting ) : " + tutorial.ID);
        }   // end method
		#endregion

	}  // end class
}   // end namespace
