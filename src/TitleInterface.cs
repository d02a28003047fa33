/*
 * Draws one centered GameStart button that loads the scene named main. It also records a trace
 * through StackViewer.Trace at each lifecycle callback.
 */
using UnityEngine;

namespace RALNEZO {
	public class TitleInterface : MonoBehaviour {
		void Awake() {
			StackViewer.Trace();
		}

		void Start() {
			StackViewer.Trace();
		}

		void OnEnable() {
			StackViewer.Trace();
		}

		void OnDisable() {
			StackViewer.Trace();
		}

		void OnDestroy() {
			StackViewer.Trace();
		}

		void Update() {
		}

		void OnLevelWasLoaded(int scene) {
			StackViewer.Trace();
		}

		void OnGUI() {
			// The button is a fifth of the screen each way and centered; e.g. on 1000x500 it is
			// 200x100 at (400, 200).
			float width = Screen.width * 0.2f;
			float height = Screen.height * 0.2f;
			
			Rect rect = new Rect(
				x: Screen.width * 0.5f - width * 0.5f,
				y: Screen.height * 0.5f - height * 0.5f,
				width: width, 
				height: height);
			
			if (GUI.Button(position: rect, text: "GameStart")) {
				Application.LoadLevel("main");
			}
		}
	}
}
