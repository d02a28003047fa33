/*
 * Tutorial step that asks the player to select a car. Exception uses Check: missing tutorial data
 * ends the tutorial, an already equipped vehicle shows a dialog, and no equipped vehicle activates
 * the step. OnEvent completes the step only when a selection response names the car recorded under
 * compareID.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	/// <summary>
	/// 차량을 구입할 수 있으면 해당 차량(Gid)을 구입후 선택, 보유한 차량이 있으면 해당 차량 선택
	/// </summary>
	public class SelectFirstCar : TutorialActionBase
	{
		public SelectFirstCar(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		/// <summary>
		/// Returns false only when no vehicle is equipped.
		/// </summary>
		private bool Check()
		{
			Evaluation.ASSERT(panel);
			Evaluation.ASSERT(holder);
			Evaluation.ASSERT(uiArrow);

			if (isNullOrEmpty())
			{
				isCritical = true;
				return true;
			}

			if (null == Instance.MyAccount.Inst.vehicle)
				return false;

			return true;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is ContentChanged)
			{
				ContentChanged contentChanged = iEvent as ContentChanged;
				if (contentChanged.contents != Define.Contents.MainVehicle)
					return;

				if (contentChanged.triggerPacket is SelectCarRes)	// End condition.
				{
					SelectCarRes res = contentChanged.triggerPacket as SelectCarRes;

					System.Collections.Generic.List<string> gids = null;
					// With nothing recorded under compareID there is no target car to compare, so
					// the tutorial ends.
					if( !Singleton<TutorialProcess>.Inst.Get(tutorial.compareID, out gids))
					{
						TerminateTutorial terminateAction = TerminateTutorial.Instance();
						terminateAction.ID = tutorial.ID;
						terminateAction.type = tutorial.type;
						terminateAction.exceptionPos = "SelectFirstCar";
						terminateAction.Execute();

						return;
					}

					// Only the first recorded GID is compared, parsed as a number: if "1024" was
					// recorded, selecting car 1024 completes the step, and selecting any other car
					// leaves it waiting.
					if (long.Parse(gids[0]) == res.gid)
						Execute();
				}
			}
		}

		public override void Exception()
		{
			if (Check())
			{
				if (!isCritical)
				{
					string text = "You Selected a Car. Start next step...";
					NPCDialog.Inst.Open(tutorial.ID, string.Empty, text, panel.depth, holder);   // can't start tutorial.
				}
				else
				{
					TerminateTutorial terminateAction = TerminateTutorial.Instance();
					terminateAction.ID = (tutorial == null) ? string.Empty : tutorial.ID;
					terminateAction.exceptionPos = "SelectFirstCar";
					terminateAction.Execute();
				}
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
