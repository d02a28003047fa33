using UnityEngine;

namespace RALNEZO {
	public class UserInterface : MonoBehaviour, EventManager.IHandler {
		public static UserInterface Inst = null;

		void Awake() {
			Evaluation.ASSERT(null == Inst);
			Inst = this;
		}

		void Start() {
		}

		void OnEnable() {
			SteeringWheel.Register(this);
		}

		void OnDisable() {
			SteeringWheel.Unregister(this);
		}

		#region Event
		// handle input event.
		public void OnEvent(IEvent iEvent) {
			if (iEvent.GetType() == typeof(SteeringWheel)) {
				var steer = iEvent as SteeringWheel;
				PlayerStock.Inst.OnUserInput(steer.input);
			}
		}
		#endregion // Event
		
		void OnDestroy() {
			Inst = null;
		}

		void OnGUI() {
			// setting for comfortable view.
			GUI.skin.button.fontStyle = FontStyle.Bold;
			GUI.skin.button.fontSize = Mathf.RoundToInt(Screen.width * 0.02f);
			
			GUI.skin.label.fontStyle = FontStyle.Bold;
			GUI.skin.label.fontSize = Mathf.RoundToInt(Screen.width * 0.02f);
			
			ButtonControll();
		}
		
		void PlayerStatusInfo() {
			PlayerStock player = PlayerStock.Inst;

			int maxCombo = MonoSingletonUndying<Pref>.Inst.combo.maxCombo;
			int maxBooster = MonoSingletonUndying<Pref>.Inst.player.booster.maxBooster;

			var text = string.Format(
				" Combo : {0} / {1}\n Boost : {2} / {3}\n Speed : {4:f} / {5:f}",
				player.CurComboCount, maxCombo,
				player.CurBooster, maxBooster,
				player.curSpeed, player.maxSpeed);
			
			float width = Screen.width * 0.3f;
			float height = Screen.height * 0.3f;
			
			GUI.Label(
                position: new Rect(
                    x: 0f, 
                    y: Screen.height * 0.5f, 
                    width: width, 
                    height: height),             
                text: text);
		}
		
		void TrafficStatusInfo() {
			uint trafficCount = TrafficManager.Inst.CurTrafficCount;
			int maxTrafficCount = MonoSingletonUndying<Pref>.Inst.trafficCreation.trafficCount;
			
			string text = string.Format(" Traffic Count : {0} / {1}",
                trafficCount, maxTrafficCount);

			float width = Screen.width * 0.3f;
			float height = Screen.height * 0.3f;
			
			GUI.Label(
                position: new Rect(
                    x: 0, 
                    y: Screen.height * 0.7f, 
                    width: width, 
                    height: height),
                 text: text);
		}
		
		void Reflection() {
#if UNITY_EDITOR
            DevelopMode dev = DevelopMode.Inst;
            dev.devMode = GUI.Toggle(
                position: new Rect(
                    x: 0f,
                    y: Screen.height * 0.8f,
                    width: 200f, 
                    height: 50f),
                value: dev.devMode,
                text: "DevelopMode",
                style: GUI.skin.toggle);

            Pref.Expensive.I.Inst.ResolveChange();
            CurveScriptableObject.Groom();
#endif
		}
		
		void ButtonControll() {
			Reflection();
			
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor) {
				if (UnityEngine.Event.current.type == EventType.Repaint && Input.GetKeyUp(KeyCode.Escape)) {
					EscapeState.EXECUTE();
				}
			}
		}
	}
}
