/*
 * Raises the shared BossButtonEvent with the inspector-set action when clicked; Awake asserts that
 * action is not None.
 */
namespace RALNEZO
{
    using UnityEngine;
	using static RALNEZO.Define;

	public class BossButton : MonoBehaviour
	{
		public BossAction action;

		private void Awake()
		{
			Evaluation.ASSERT(BossAction.None != action, gameObject.name);
		}

		public void OnClick()
		{
			BossButtonEvent evt = BossButtonEvent.Instance();
			evt.action = this.action;
			evt.Execute();
		}
	}
}
