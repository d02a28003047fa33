/*
 * Later equip-parts step: when ignore.EquipParts was set (EquipParts1 sets it when parts are
 * already fitted), Exception completes at once; otherwise it activates the tutorial. It ignores
 * all events.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class EquipParts3 : TutorialActionBase
	{
		public EquipParts3(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent) { }

		public override void Exception()
		{
			if (Singleton<TutorialProcess>.Inst.ignore.EquipParts)
				Execute();
			else
			{
				ActivateTutorial activeAction = ActivateTutorial.Instance();
				activeAction.ID = tutorial.ID;
				activeAction.type = tutorial.type;
				activeAction.Execute();
			}
		}
	}
}
