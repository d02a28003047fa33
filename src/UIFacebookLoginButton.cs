/*
 * A button that toggles a FacebookHelper session. With no stored last user id it starts a login
 * and refreshes the label in the login callback. Otherwise it logs out and refreshes the label at
 * once. The label shows Connected or Disconnected based on HasLastUserId.
 */
using UnityEngine;

namespace RALNEZO {
	public class UIFacebookLoginButton : MonoBehaviour {
		public UILabel connectionState;
		
		void Start() {
			UpdateConnectionState();
		}

		public void OnClick() {
			if (false == MonoSingletonUndyingPassive<FacebookHelper>.INST.HasLastUserId()) {
				MonoSingletonUndyingPassive<FacebookHelper>.INST.LogIn(OnLogedIn);
			}
			else {
				MonoSingletonUndyingPassive<FacebookHelper>.INST.LogOut();
				UpdateConnectionState();
			}
		}

		private void OnLogedIn() {
			UpdateConnectionState();
		}

		private void UpdateConnectionState() {
			// A missing helper or label leaves the text unchanged.
			if (null == MonoSingletonUndyingPassive<FacebookHelper>.INST) {
				return;
			}

			if (null == connectionState) {
				return;
			}

			if (MonoSingletonUndyingPassive<FacebookHelper>.INST.HasLastUserId()) {
				connectionState.text = "Connected";
			}
			else {
				connectionState.text = "Disconnected";
			}
		}
	}
}
