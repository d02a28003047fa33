/*
 * Deactivates its GameObject when GameResultStarted fires, listening from Start until destruction.
 */
using UnityEngine;

namespace RALNEZO
{
	public class DisableOnGameResultStarted : MonoBehaviour, EventManager.IHandler
	{
		private void Start()
		{
			GameResultStarted.Register(this);
		}

		private void OnDestroy()
		{
			GameResultStarted.Unregister(this);
		}

		public void OnEvent(IEvent iEvent)
		{
			if(iEvent is GameResultStarted) {
				this.Hide();
			}
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
