/*
 * Tutorial step that hides the background on Init and completes when the player leaves the
 * collider named "1".
 */
using UnityEngine;

namespace RALNEZO.Tutorial.Actions
{
	public class OnPerfectDriftZone : TutorialActionBase
	{
		public OnPerfectDriftZone(Content.Flyweight.Tutorial fly, UIPanel tutorialPanel, Transform rootHolder, UIArrow arrow)
		{
			tutorial = fly;
			panel = tutorialPanel;
			holder = rootHolder;
			uiArrow = arrow;
		}

		public override void OnEvent(IEvent iEvent) 
		{
			if (iEvent is PlayerCollision)
			{
				PlayerCollision e = iEvent as PlayerCollision;
				string name = e.col.name;
				// Only an exact name match counts, and only on the exit phase of the collision.
				if (name.CompareTo("1") != 0)
					return;
				if (e.colState != Define.ColState.Exit)
					return;

				TutorialManager.Inst.SetActiveBG(true);
				Execute();
			}
		}

		public override void Exception() { }
		public override void Init() { TutorialManager.Inst.SetActiveBG(false); }
	}
}
