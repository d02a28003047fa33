/*
 * Debug overlay for the editor. It shows the current gear from GearChanged events and, on each
 * physics step, copies the player's accelerator pedal and speed factor into sliders.
 */
using UnityEngine;

namespace RALNEZO {
	public class DebugVehicle : MonoBehaviour, EventManager.IHandler {
		public UILabel gearLabel;
		public UISlider pedalSlider;
		public UISlider accelSlider;
		public UISlider speedSlider;

		PlayerStock stock;

		void Awake() {			
			// Outside the editor the object switches itself off at once, so FixedUpdate never runs
			// there.
			gameObject.SetActive(Application.isEditor);

			GearChanged.Register(this);
		}

		void OnDestroy() {
			GearChanged.Unregister(this);
		}

		void Start() {
			stock = PlayerStock.Inst;

			gearLabel.text = "1";
			pedalSlider.value = 0f;
			accelSlider.value = 0f;
			speedSlider.value = 0f;
		}

		public void OnEvent(IEvent iEvent) {
			if (iEvent.GetType() == typeof(GearChanged)) {
				GearChanged e = iEvent as GearChanged;
				// The event's gear index starts at zero but is shown from one, so gear 0 reads
				// "1", the same as Start's default.
				gearLabel.text = (e.to+1).ToString();
			}
		}

		void FixedUpdate() {
			if(null == stock)
				return;

			pedalSlider.value = stock.accelPedal;			
			accelSlider.value = pedalSlider.value;
			speedSlider.value = stock.SpeedFactor;
		}
	}
}
