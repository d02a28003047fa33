/*
 * On click, raises the shared LobbyButtonEvent with the inspector-set action and extraData; Awake
 * asserts the action is not None.
 */
namespace RALNEZO
{
    using UnityEngine;
	using static RALNEZO.Define;

	[ExecuteInEditMode]
	public class LobbyButton : MonoBehaviour
	{
		public LobbyAction action;
		public int extraData;

		private void Awake()
		{
			Evaluation.ASSERT(LobbyAction.None != action, gameObject.name);
		}

		public void OnClick()
		{
			LobbyButtonEvent evt = LobbyButtonEvent.Instance();
			evt.action = this.action;
			evt.extraData = this.extraData;
			evt.Execute();
		}
	}
}
