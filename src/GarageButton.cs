using UnityEngine;

using RALNEZO;

namespace RALNEZO
{
/// <summary>
/// Sends its inspector-set garage action as an event when clicked.
/// </summary>
public class GarageButton : MonoBehaviour
{
	public Define.GarageAction	action;
	
	// Life Cycle
	
	private void Awake()
	{
		// None is rejected, so every button must be given a real action.
		Evaluation.ASSERT(Define.GarageAction.None != action, gameObject.name);
	}
	
	/// event process
	
	public void OnClick()
	{
		GarageButtonEvent evt = GarageButtonEvent.Instance();
		evt.action 			= action;
		evt.Execute();
	}
	
} // end of public class GarageButton : MonoBehaviour

}
