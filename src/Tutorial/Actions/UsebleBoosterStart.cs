/*
 * Init fills the booster with a charge of 100 when a booster controller exists and activates the
 * step. Its OnEvent and Exception are empty, so no event completes the step here.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class UsebleBoosterStart : TutorialActionBase
    {
		public UsebleBoosterStart(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			this.tutorial = fly;
			this.panel = tutorialPanel;
			this.holder = rootHolder;
			this.uiArrow = arrow;
		}
		
		public override void OnEvent(IEvent iEvent) 
		{
		}
		public override void Exception() { }
		public override void Init()
		{
            // With no BoosterController the charge is skipped, but the step is still activated.
            if (null != BoosterController.Inst)
            {
                BoosterController.Inst.Charge(100);
            }

            ActivateTutorial at = ActivateTutorial.Instance();
			at.ID = this.tutorial.ID;
			at.type = this.tutorial.type;
			at.Execute();
		}
	}
}
