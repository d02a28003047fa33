/*
 * On click, gets a FacebookEvent through Instance, sets the ScreenShot action and executes it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FBScreenButton : MonoBehaviour
	{
		public void OnClick()
		{
			FacebookEvent e = FacebookEvent.Instance();
			e.action = Define.FacebookAction.ScreenShot;
			e.Execute();
		}
	}
}
