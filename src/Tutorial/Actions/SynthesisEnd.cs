/*
 * Completes the step when the garage reports EndSynthesis. Exception completes it at once if
 * ignore.SynthsisCar is set, as SelectMaterialCar does when it skips synthesis. Otherwise it
 * activates the step to wait for the event.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class SynthesisEnd : TutorialActionBase
    {
        public SynthesisEnd(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
        {
            this.tutorial = fly;
            this.panel = tutorialPanel;
            this.holder = rootHolder;
            this.uiArrow = arrow;
        }
        
        public override void OnEvent(IEvent iEvent)
        {
            if (iEvent is SynthesisState)
            {
                SynthesisState ss = iEvent as SynthesisState;
                // Other garage actions, StartSynthesis included, are ignored.
                if (ss.action == Define.GarageAction.EndSynthesis)
                {
                    Execute();
                }
            }
        }
        public override void Exception()
        {
            // Flag set by SelectMaterialCar; the step is completed without waiting for the garage.
            if (Singleton<TutorialProcess>.Inst.ignore.SynthsisCar)
            {
                Execute();
            }
            else
            {
                ActivateTutorial td = ActivateTutorial.Instance();
                td.ID = this.tutorial.ID;
                td.type = this.tutorial.type;
                td.Execute();
            }
        }
    }
}
