/*
 * Pauses the race and waits for a swipe, which it turns into a perfect-drift input. Init pauses
 * the game, registers ForcePrefectDrift as the swipe callback and activates the step. When a
 * PerfectDrift DriftInput arrives, OnEvent removes the callback, unblocks the drift UI, unpauses
 * and completes the step.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class StartDrift : TutorialActionBase
    {
        public StartDrift(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
        {
            this.tutorial = fly;
            this.panel = tutorialPanel;
            this.holder = rootHolder;
            this.uiArrow = arrow;
        }

        public override void OnEvent(IEvent iEvent)
        {
            if (iEvent is DriftInput)
            {
                DriftInput input = iEvent as DriftInput;
                // Any PerfectDrift input ends the step, whether it came from the swipe or from
                // elsewhere.
                if (input.input == Define.UserInput.PerfectDrift)
                {
                    // Removed first, so further swipes raise no more drift inputs once the step
                    // ends.
                    TutorialManager.Inst.touch.SwipeOFF(ForcePrefectDrift);
                    
                    BlockingUIDrift driftui = BlockingUIDrift.Instance();
                    driftui.isBlock = false;
                    driftui.Execute();

                    PauseGame pga = PauseGame.Instance();
                    pga.pauseType = Define.PauseAction.None;
                    pga.pause = false;
                    pga.Execute();

                    this.Execute();
                }
            }
        }

        public override void Exception()
        {
        }

        public override void Init()
        {
            PauseGame pg = PauseGame.Instance();
            pg.pauseType = Define.PauseAction.None;
            // Pause with manual false; OnEvent later resumes with pause false and the same
            // PauseAction.None.
            pg.manual = false;
            pg.pause = true;
            pg.Execute();

            TutorialManager.Inst.touch.SwipeON(ForcePrefectDrift);
            
            ActivateTutorial at = ActivateTutorial.Instance();
            at.ID = this.tutorial.ID;
            at.type = this.tutorial.type;
            at.Execute();
        }

        private void ForcePrefectDrift()
        {
            DriftInput perfectDrift = DriftInput.Instance();
            perfectDrift.input = Define.UserInput.PerfectDrift;
            perfectDrift.Execute();
        }
    }
}
