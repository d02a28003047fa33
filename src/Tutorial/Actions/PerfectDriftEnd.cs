/*
 * Tutorial step that hides the background on Init and, when an EndDrift event arrives, shows it
 * again and completes.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class PerfectDriftEnd : TutorialActionBase
	{
		public PerfectDriftEnd(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is EndDrift)
			{
				TutorialManager.Inst.SetActiveBG(true);
				Execute();
			}
		}

		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }
	}
}
