/*
 * Tutorial step that hides the background on Init and completes when a spawned NPC vehicle is
 * reported as an HUV; other spawns are ignored.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class FindHUV : TutorialActionBase
	{
		public FindHUV(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent) 
		{
			if (iEvent is NPCVehicleSpawned)
			{
				NPCVehicleSpawned e = iEvent as NPCVehicleSpawned;
				if (e.isHUV)
				{
					TutorialManager.Inst.SetActiveBG(true);
					Execute();
				}
			}
		}

		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }
	}
}
