/*
 * A boost lasting a fixed 15 seconds, independent of the player's BoostSec, run as a two-state
 * worker driven by BoosterController.FixedUpdate. Start sets the end time and accel and installs
 * ActiveWorker. ActiveWorker raises speed each step until the time passes.
 */
using UnityEngine;

namespace RALNEZO {
	public class SkidrushBooster {
		private delegate bool Worker(BoosterController bc);
		private Worker worker;

		private float boosterEndAt = float.MaxValue;

		public SkidrushBooster() {
			worker = new Worker(IdleWorker);
		}

		public bool IsActive() {
			return worker == new Worker(ActiveWorker);
		}

		public void Start(BoosterController bc) {
			// Fixed at 15 s, unlike the other timed boosters, which read it from Status.
			float boostSec = 15.0f;
			boosterEndAt = Time.time + boostSec;

			PlayerStock stock = PlayerStock.Inst;
			stock.AddBoostAccel = Pref.Inst.player.booster.accelKM;
			// Existing added speed is kept, so a restart only moves the end time.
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

			// This step still returns true; the controller sees the booster inactive from the next
			// step.
			if (boosterEndAt <= Time.time) {
				worker = new Worker(IdleWorker);
			}

			return true;
		}
	}
}
