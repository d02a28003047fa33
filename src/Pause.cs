/*
 * Pauses the game by setting Time.timeScale to 0 on a PauseGame request or on GameOver. It
 * restores the scale saved at pause time when unpaused or when this object is destroyed.
 */
using UnityEngine;
using RALNEZO;

// 게임 정지용 스크립트
namespace RALNEZO
{
	public class Pause : MonoBehaviour, EventManager.IHandler
	{
		public static Pause Inst = null;

		private bool paused;
		private float prevTimeScale = 1;

		void Awake()
		{
			Inst = this;
		}

		void OnEnable()
		{
			PauseGame.Register(this);
			GameOver.Register(this);
		}

		void OnDisable()
		{
			PauseGame.Unregister(this);
			GameOver.Unregister(this);
		}

		void OnDestroy()
		{
			DoPause(false);
			Inst = null;
		}

        public void OnEvent(IEvent iEvent)
		{
			if(iEvent.GetType() == typeof(PauseGame))
                DoPause((iEvent as PauseGame).pause);
            else if (iEvent is GameOver)
            {
                DoPause(true);
            }
		}

		public bool IsPause
		{
			get{ return paused; }
		}

		public void DoPause(bool pause)
		{
			// A request for the current state does nothing, so a second pause cannot overwrite the
			// saved scale with 0.
			if(pause == paused)
				return;

			if(pause)
			{
				prevTimeScale = Time.timeScale;
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = prevTimeScale;
			}

			paused = pause;
		}
	}
}
