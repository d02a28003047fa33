/*
 * Counts consecutive perfect drifts into PlayerStock.CurComboCount. Each PerfectDrift calls Add,
 * which raises the count, restarts the timer and switches the per-frame worker to TimeChecking. If
 * the player then stays out of a drift for ComboExpireAtSec seconds, Reset raises ComboFailed,
 * zeroes the count and returns the worker to Nothing.
 */
using UnityEngine;

namespace RALNEZO {
	public class ComboController : MonoBehaviour, EventManager.IHandler {
		public static ComboController Inst = null;

		private float time = 0.0f;

		private delegate void Worker();
		/// <summary>
		/// Called once per frame from Update. It is Nothing while no combo is running and
		/// TimeChecking while one is.
		/// </summary>
		private Worker worker;

		void Awake() {
			Evaluation.ASSERT(null == Inst);
			Inst = this;

			worker = new Worker(Nothing);
		}

		void Start() {
			float combo = Pref.Inst.combo.ComboExpireAtSec;
			float repeat = Pref.Inst.combo.comboRepeatAt;

			// Only warns and does not stop the game when the expiry time is not above the repeat
			// time.
			if (combo <= repeat)
				Dev.Log.Warning("[DC] ComboExpireAtSec is less than or equal to ComboRepeatAt");
		}

		void OnEnable() {
			PerfectDrift.Register(this);
		}

		void OnDisable() {
			PerfectDrift.Unregister(this);
		}

		void Update() {
			worker();
		}

		void OnDestory() {
			Inst = null;
		}

		public void OnEvent(Event.IEvent iEvent) {
			if (iEvent.GetType() == typeof(PerfectDrift)) {
				Add();
			}
			else {
				Evaluation.ASSERT(false);
			}
		}

		private void Nothing() { }

		private void TimeChecking() {
			// The expiry timer pauses while the player is drifting. If PlayerStock.Inst is null,
			// timing continues.
			if (null != PlayerStock.Inst && PlayerStock.Inst.IsInDrift)
				return;

			float expire = Pref.Inst.combo.ComboExpireAtSec;

			time += Time.deltaTime;

			if (expire <= time) {
				Reset();
			}
		}

		public void Add() {
			PlayerStock stock = PlayerStock.Inst;
			int maxCombo = Pref.Inst.combo.maxCombo;

			stock.CurComboCount += 1;
			time = 0.0f;
			worker = new Worker(TimeChecking);

			// The cap is applied after the increment. Example: maxCombo 5 with a count of 5 goes
			// to 6 and back to 5, and ComboSuccess is still raised.
			if (maxCombo <= stock.CurComboCount) {
				stock.CurComboCount = maxCombo;
			}

			ComboSuccess evt = ComboSuccess.Instance();
			evt.max = maxCombo;
			evt.cur = stock.CurComboCount;
			evt.Execute();
		}
		public void Reset() {
			// ComboFailed is raised before the count and timer are cleared.
			ComboFailed.EXECUTE();

			PlayerStock stock = PlayerStock.Inst;
			stock.CurComboCount = 0;
			time = 0.0f;
			worker = new Worker(Nothing);
		}
	}
}
