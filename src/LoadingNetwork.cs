/*
 * Shows the loading icon while a WaitNetwork event reports waiting and hides it otherwise. The
 * icon starts hidden, and the component registers for events on wake and unregisters on destroy.
 */
using UnityEngine;

namespace RALNEZO
{
	public class LoadingNetwork : MonoBehaviour, EventManager.IHandler
	{
		public Transform loadingIcon;

		public static LoadingNetwork Inst;

		private void Awake()
		{
			Inst = this;

			Evaluation.ASSERT(loadingIcon);

			WaitNetwork.Register(this);

			loadingIcon.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			WaitNetwork.Unregister(this);
			Inst = null;
		}

		public void OnEvent(EventManager.IEvent iEvent)
		{
			System.Type type = iEvent.GetType();

			if (type != typeof(WaitNetwork))
			{
				return;
			}

			WaitNetwork evt = iEvent as WaitNetwork;

			loadingIcon.gameObject.SetActive(evt.waiting);
		}
	}
}
