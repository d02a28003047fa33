/*
 * On click, opens a mailto URL for the configured address; an unset address does nothing.
 */
using UnityEngine;

namespace RALNEZO
{
	public class SendEmailButton : MonoBehaviour
	{
		public string mailTo;
		
		public void OnClick()
		{
			if (string.IsNullOrEmpty(this.mailTo))
			{
				return;
			}
			
			Application.OpenURL("mailto:" + this.mailTo);
		}
	}
}
