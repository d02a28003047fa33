/*
 * Keeps FBButtons hidden until a FacebookEvent reports LoginRes and hides it again on Logout;
 * other actions leave it unchanged. The component is registered for FacebookEvent from Awake until
 * destruction.
 */
using UnityEngine;

namespace RALNEZO {
	public class FBButtonManager : MonoBehaviour, EventManager.IHandler
	{
		public GameObject FBButtons;

		private void Awake() {
			FacebookEvent.Register(this);
			FBButtons.SetActive (false);
		}

		private void OnDestroy () {
			FacebookEvent.Unregister(this);
		}

		public void OnEvent(IEvent iEvent) {

			System.Type type = iEvent.GetType();
			
			// Exact type match, so subclasses of FacebookEvent are ignored.
			if(type != typeof(FacebookEvent)) return;
			
			FacebookEvent e = iEvent as FacebookEvent;
			
			switch(e.action) {
			case Define.FacebookAction.LoginRes :
			{
				FBButtons.SetActive(true);
			}
				break;

			case Define.FacebookAction.Logout :
			{
				FBButtons.SetActive(false);
			}
				break;
			}
		}
	}
}
