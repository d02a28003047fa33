/*
 * On click, gets a FacebookEvent through Instance, sets the FeedDialog action and executes it.
 */
using UnityEngine;

namespace RALNEZO
{
	public class FBFeedButton : MonoBehaviour
	{
		public void OnClick()
		{
			FacebookEvent e = FacebookEvent.Instance();
			e.action = Define.FacebookAction.FeedDialog;
			e.Execute();
		}
	}
}
