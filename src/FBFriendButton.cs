/*
 * On click, gets a FacebookEvent through Instance, sets AppRequestFriendList and executes it.
 */
using UnityEngine;

namespace RALNEZO {
	public class FBFriendButton : MonoBehaviour
	{
		public void OnClick()
		{
			FacebookEvent e = FacebookEvent.Instance();
			e.action = Define.FacebookAction.AppRequestFriendList;
			e.Execute();
		}
	}
}
