/*
 * Tutorial step that hides the tutorial background on Init and, once a BoostEnd event arrives,
 * shows it again and completes; it has no start check.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class DriftBoosterEnd : TutorialActionBase
	{
		public DriftBoosterEnd(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is BoostEnd)
			{
				TutorialManager.Inst.SetActiveBG(true);
				Execute();
			}
		}

		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }
	}
}
