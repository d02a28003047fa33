/*
 * On click, gets a FacebookEvent through Instance, sets the Logout action and executes it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FBLogoutButton : MonoBehaviour
	{
		public void OnClick()
		{
			FacebookEvent e = FacebookEvent.Instance();
			e.action = Define.FacebookAction.Logout;
			e.Execute();
		}	
	}
}
