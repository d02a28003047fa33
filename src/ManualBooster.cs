/*
 * A boost that spends the gauge. Start sets a drain rate so that a full gauge lasts BoostSec
 * seconds. ActiveWorker then raises speed, drains PlayerStock.CurBooster each step, and reports
 * the gauge through OnBoostChanged. It goes idle once the gauge reads zero.
 */
using UnityEngine;

namespace RALNEZO {
	public class ManualBooster {
		private delegate bool Worker(BoosterController bc);
		private Worker worker;

		private float usePerSec;

		public ManualBooster() {
			worker = new Worker(IdleWorker);
		}

		public bool IsActive() {
			return worker == new Worker(ActiveWorker);
		}

		public void Start(BoosterController bc) {
			Status stat = PlayerAbilityWrapper.GetStat();
			float t = stat.BoostSec;
			float maxBoost = Pref.Inst.player.booster.maxBooster;
			// Example: maxBooster 100 and BoostSec 5 give 20 per second, or 0.4 per 0.02 s step. A
			// partly filled gauge drains at the same rate, so its boost is shorter.
			usePerSec = maxBoost / t;

			PlayerStock stock = PlayerStock.Inst;
			stock.AddBoostAccel = Pref.Inst.player.booster.accelKM;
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

			PlayerStock s = PlayerStock.Inst;
			s.CurBooster -= (Time.deltaTime * usePerSec);
			// Goes idle when the gauge reads zero; true is still returned for this step.
			if (0.0f == s.CurBooster) {
				worker = new Worker(IdleWorker);
			}

			// Reported every active step so gauge listeners follow the drain.
			bc.OnBoostChanged();

			return true;
		}
	}
}
