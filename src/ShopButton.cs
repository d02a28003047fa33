using UnityEngine;

using RALNEZO;

namespace RALNEZO
{
/// <summary>
/// Sends its inspector-set shop action as an event when clicked.
/// </summary>
public class ShopButton : MonoBehaviour
{
	public Define.ShopAction	action;
	
	// Life Cycle
	
	private void Awake()
	{
		
		
		// None is rejected, so every button must be given a real action.
		Evaluation.ASSERT(Define.ShopAction.None 		!= action, gameObject.name);
		
	}
	
	/// event process
	
	public void OnClick()
	{
		ShopButtonEvent evt = ShopButtonEvent.Instance();
		evt.action 			= action;
		evt.Execute();
	}
	
} // end of public class ShopButton : MonoBehaviour

}
