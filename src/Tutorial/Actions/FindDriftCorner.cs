/*
 * Tutorial step that hides the background on Init and waits for YouCanDrift. On that event it
 * shows the background, runs a BlockingUIDrift with isBlock set, then completes.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class FindDriftCorner : TutorialActionBase
	{
		public FindDriftCorner(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is YouCanDrift)
			{
				TutorialManager.Inst.SetActiveBG(true);
				BlockingUIDrift blocker = BlockingUIDrift.Instance();
				blocker.isBlock = true;
				blocker.Execute();

				Execute();
			}
		}

		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }
	}
}
