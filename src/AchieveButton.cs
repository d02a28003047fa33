/*
 * On click, copies this button's action into the AchieveButtonEvent instance and executes it;
 * Awake asserts the action isn't None.
 */
using UnityEngine;

namespace RALNEZO
{
public class AchieveButton : MonoBehaviour
{
	public Define.AchieveAction action;
	
	private void Awake()
	{
		Evaluation.ASSERT(Define.AchieveAction.None != action, gameObject.name);
	}
	
	public void OnClick()
	{
		AchieveButtonEvent e = AchieveButtonEvent.Instance();
		e.action = action;
		e.Execute();
	}
}
}
