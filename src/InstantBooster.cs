/*
 * A boost lasting 30% of the player's BoostSec, run as a two-state worker that
 * BoosterController.FixedUpdate drives through Update. Start sets the end time and accel and
 * switches to ActiveWorker. ActiveWorker raises speed each step until the end time passes, then
 * falls back to IdleWorker.
 */
using UnityEngine;

namespace RALNEZO {
	public class InstantBooster {
		private delegate bool Worker(BoosterController bc);
		private Worker worker;

		private float boosterEndAt = float.MaxValue;

		public InstantBooster() {
			worker = new Worker(IdleWorker);
		}

		public bool IsActive() {
			// Delegate equality compares method and target, so this is true while this instance's
			// ActiveWorker is installed.
			return worker == new Worker(ActiveWorker);
		}

		public void Start(BoosterController bc) {
			Status stat = PlayerAbilityWrapper.GetStat();
			// Example: a BoostSec of 10 gives a 3 s boost.
			float boostSec = stat.BoostSec * 0.3f;
			boosterEndAt = Time.time + boostSec;

			PlayerStock stock = PlayerStock.Inst;
			stock.AddBoostAccel = Pref.Inst.player.booster.accelKM;
			// Keeps any existing added speed, so restarting mid-boost only pushes the end time
			// out.
			stock.AddBoostSpeed = Mathf.Max(stock.AddBoostSpeed, 0.0f);

			worker = new Worker(ActiveWorker);
		}

		public bool Update(BoosterController bc) {
			return worker(bc);
		}

		public bool IdleWorker(BoosterController bc) {
			return false;
		}

		public bool ActiveWorker(BoosterController bc) {
			bc.IncreaseSpeed();

			// Still returns true on the step that switches to idle, so the controller counts that
			// step as active and sees the end on the next one.
			if (boosterEndAt <= Time.time) {
				worker = new Worker(IdleWorker);
			}

			return true;
		}
	}
}
