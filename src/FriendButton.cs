/*
 * When clicked, sends a FriendEvent carrying the action set in the inspector, which the friend
 * panels use to switch screens.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class FriendButton : MonoBehaviour
	{
		public Define.FriendAction action;

	    void Awake()
	    {
			Evaluation.ASSERT(Define.FriendAction.None != action, gameObject.name);
		}

		public void OnClick ()
		{
			FriendEvent evt = FriendEvent.Instance ();
			evt.action = action;
			evt.Execute ();
		}
	}
}
