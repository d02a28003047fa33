/*
 * A boost lasting the player's full BoostSec, run as a two-state worker driven by
 * BoosterController.FixedUpdate. Start sets the end time and accel and installs ActiveWorker.
 * ActiveWorker raises speed each step until the end time passes.
 */
using UnityEngine;

namespace RALNEZO {
	public class ItemBooster {
		private delegate bool Worker(BoosterController bc);
		private Worker worker;

		/// <summary>
		/// Stays at float.MaxValue until the first Start, so an active worker without a Start would
		/// never expire.
		/// </summary>
		private float boosterEndAt = float.MaxValue;

		public ItemBooster() {
			worker = new Worker(IdleWorker);
		}

		public bool IsActive() {
			return worker == new Worker(ActiveWorker);
		}

		public void Start(BoosterController bc) {
			Status stat = PlayerAbilityWrapper.GetStat();
			float boostSec = stat.BoostSec;
			boosterEndAt = Time.time + boostSec;

			PlayerStock stock = PlayerStock.Inst;
			stock.AddBoostAccel = Pref.Inst.player.booster.accelKM;
			// Keeps existing added speed, so a restart during a boost only extends it.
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

			// The switch takes effect next step; this step still reports active.
			if (boosterEndAt <= Time.time) {
				worker = new Worker(IdleWorker);
			}

			return true;
		}
	}
}
