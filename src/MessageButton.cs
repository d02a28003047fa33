/*
 * Forwards a UI click to the shared MailButtonEvent with this button's action, which Awake asserts
 * is not None.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
public class MessageButton : MonoBehaviour
{
		public Define.MessageAction action;

		void Awake()
		{
				Evaluation.ASSERT(Define.MessageAction.None != action, this.gameObject.name);
		}

		public void OnClick ()
		{
				MailButtonEvent ev = MailButtonEvent.Instance ();
				ev.action = action;
				ev.Execute ();
		}
}
}
