/*
 * On click, gets a FacebookEvent through Instance, sets the Login action and executes it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FBLoginButton : MonoBehaviour
	{
		public void OnClick()
		{
			FacebookEvent e = FacebookEvent.Instance();
			e.action = Define.FacebookAction.Login;
			e.Execute();
		}
	}
}
