/*
 * Hides the tutorial background during the boost. When a BoostEnd event arrives it restores the
 * background, clears the DontIngameOver flag that StartFirtsStage set and completes the step.
 */
using RALNEZO.Content.Flyweight;
using Flyweight = RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
    public class UsebleBoosterEnd : TutorialActionBase
    {
		public UsebleBoosterEnd(Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			this.tutorial = fly;
			this.panel = tutorialPanel;
			this.holder = rootHolder;
			this.uiArrow = arrow;
		}
		
		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is BoostEnd)
			{
                TutorialManager.Inst.SetActiveBG(true);
                // Cleared here so the race can end normally again after the tutorial boost.
                Singleton<TutorialProcess>.Inst.ignore.DontIngameOver = false;
				Execute();
			}
		}
		public override void Exception() { }
        public override void Init()
        {
            TutorialManager.Inst.SetActiveBG(false);
        }
	}
}
