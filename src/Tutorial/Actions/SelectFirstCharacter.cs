/*
 * Tutorial step that asks the player to select a character. Exception uses Check: missing tutorial
 * data ends the tutorial, an already selected character shows a dialog, and none activates the
 * step. OnEvent completes the step when a selection response names the first character ID recorded
 * under compareID, and ends the tutorial when nothing was recorded.
 */
using UnityEngine;
using Instance = RALNEZO.Content.Instance;

namespace RALNEZO.Tutorial.Actions
{
	/// <summary>
	/// 캐릭터를 구입할 수 있으면 해당 캐릭터(Gid)을 구입후 선택, 보유한 캐릭터가 있으면 해당 캐릭터 선택
	/// </summary>
	public class SelectFirstCharacter : TutorialActionBase
	{
		public SelectFirstCharacter(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		/// <summary>
		/// Returns false only when the account has no character set.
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

			if (null == Instance.MyAccount.Inst.character)
				return false;

			return true;
		}

		public override void OnEvent(IEvent iEvent)
		{
			if (iEvent is ContentChanged)
			{
				ContentChanged contentChanged = iEvent as ContentChanged;
				if (contentChanged.contents != Define.Contents.MainCharacter)
					return;

				if (contentChanged.triggerPacket is SelectCharacterRes)		// End condition.
				{
					SelectCharacterRes res = contentChanged.triggerPacket as SelectCharacterRes;

					System.Collections.Generic.List<string> gids = null;
					// No recorded target under compareID means the step cannot be checked, so the
					// tutorial ends.
					if( !Singleton<TutorialProcess>.Inst.Get(tutorial.compareID, out gids))
					{
						TerminateTutorial terminateAction = TerminateTutorial.Instance();
						terminateAction.ID = tutorial.ID;
						terminateAction.type = tutorial.type;
						terminateAction.exceptionPos = "SelectFirstCharacter";
						terminateAction.Execute();

						return;
					}
								   
					// Compared as strings, unlike SelectFirstCar's numeric GID check; only an
					// exact match with the first recorded ID completes the step.
					if (gids[0].CompareTo(res.id) == 0)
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
					string text = "You Selected a Character. Start next step...";
					NPCDialog.Inst.Open(tutorial.ID, string.Empty, text, panel.depth, holder);   // can't start tutorial.
				}
				else
				{
					TerminateTutorial terminateAction = TerminateTutorial.Instance();
					terminateAction.ID = (tutorial == null) ? string.Empty : tutorial.ID;
					terminateAction.exceptionPos = "SelectFirstCharacter";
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
