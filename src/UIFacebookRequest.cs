/*
 * A button whose click asks FacebookHelper to invite friends; OnClick does not reach Brag.
 */
using UnityEngine;

namespace RALNEZO {
	public class UIFacebookRequest : MonoBehaviour {
		void Start() {
		}

		public void OnClick() {
			Invite();
		}

		void Invite() {
			MonoSingletonUndyingPassive<FacebookHelper>.INST.InviteFriend();
		}

		void Brag() {
			MonoSingletonUndyingPassive<FacebookHelper>.INST.Brag();
		}
	}
}
