/*
 * Tutorial step checked only at start: with no equipped vehicle the tutorial ends with
 * exceptionPos "SelectBaseCar", and otherwise the step activates. It reacts to no events.
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	/// <summary>
	/// 찾아둔 차량(StandardSub)이 있으면 해당 차량(Gid) 선택, 보유한 차량이 없으면 에러
	/// </summary>
	public class SelectBaseCar : TutorialActionBase
	{
		public SelectBaseCar(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent) { }
		public override void Exception()
		{
			if (RALNEZO.Content.Instance.MyAccount.Inst.vehicle == null)
			{
				TerminateTutorial terminateAction = TerminateTutorial.Instance();
				terminateAction.ID = tutorial.ID;
				terminateAction.type = tutorial.type;
				terminateAction.exceptionPos = "SelectBaseCar";
				terminateAction.Execute();
			}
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
