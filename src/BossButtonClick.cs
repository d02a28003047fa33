/*
 * Though styled as a boss button, clicks raise a LobbyButtonEvent with the inspector-set action.
 * Press and release swap the sprite between its pressed and normal names.
 */
namespace RALNEZO
{
	using UnityEngine;
	using static RALNEZO.Define;
	
	public class BossButtonClick : MonoBehaviour
	{
		public LobbyAction action;
		
		private void Awake()
		{
			Evaluation.ASSERT(LobbyAction.None != action, gameObject.name);
		}
		
		private void OnPress(bool isPressed)
		{
			if (isPressed)
				GetComponent<UISprite>().spriteName = "06_Start_Btn2over(BOSS)";
			else
				GetComponent<UISprite>().spriteName = "06_Start_Btn2(BOSS)";
		}
		
		private void OnClick()
		{
			LobbyButtonEvent evt = LobbyButtonEvent.Instance();
			evt.action = this.action;
			evt.Execute();
		}
	}
}
