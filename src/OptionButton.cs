namespace RALNEZO
{
	using UnityEngine;
	using static RALNEZO.Define;

	/// <summary>
	/// A control of the option window: its slider's change raises the action with the slider's
	/// value (a volume, 0 to 1).
	/// </summary>
	public class OptionButton : MonoBehaviour
	{
		public OptionAction action;

		private void Awake()
		{
			// A control left with action None is reported with its object name.
			Evaluation.ASSERT(OptionAction.None != action, gameObject.name);
		}

		public void OnChange()
		{
			OptionButtonEvent evt = Singleton<SimplePool<OptionButtonEvent>>.Inst.Create();
			evt.Init();
			evt.action = this.action;
			evt.value = UIProgressBar.current.value;
			evt.Execute();
		}
	}
}
