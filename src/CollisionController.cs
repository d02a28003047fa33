/*
 * Turns the player's Unity physics callbacks into PlayerCollision events. Each of the six
 * callbacks fills the event with the other GameObject and the contact phase. It also records
 * whether the contact was a solid collision (true) or a trigger (false), and the player's drift
 * and booster flags read from PlayerStock at that moment. It then executes the event, and
 * listeners such as AccelPedalController decide what the contact means.
 */
using UnityEngine;

namespace RALNEZO {
	/// <summary>
	/// OnEvent and the lifecycle methods are empty, and nothing is registered here; the class only
	/// produces events.
	/// </summary>
	public class CollisionController : MonoBehaviour, EventManager.IHandler {
		void Start() {
		}

		void OnEnable() {
		}

		void OnDisable() {
		}

		void OnDestroy() {
		}

		private void OnCollisionEnter(Collision col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			playerCol.collision = true;
			// Drift and boost are captured at callback time, so a listener sees the player's state
			// at the moment of the contact.
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Enter;

			playerCol.Execute();
		}

		/// <summary>
		/// Unity calls the Stay callbacks on every physics step while the contact lasts, so these
		/// events repeat. Listeners that want a single reaction filter on colState.
		/// </summary>
		private void OnCollisionStay(Collision col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			playerCol.collision = true;
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Stay;

			playerCol.Execute();
		}

		private void OnCollisionExit(Collision col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			playerCol.collision = true;
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Exit;

			playerCol.Execute();
		}

		private void OnTriggerEnter(Collider col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			// false marks a trigger overlap rather than a solid collision.
			playerCol.collision = false;
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Enter;

			playerCol.Execute();
		}

		private void OnTriggerStay(Collider col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			playerCol.collision = false;
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Stay;

			playerCol.Execute();
		}

		private void OnTriggerExit(Collider col) {
			PlayerCollision playerCol = PlayerCollision.Instance();
			playerCol.collision = false;
			playerCol.drift = PlayerStock.Inst.IsInDrift;
			playerCol.boost = PlayerStock.Inst.IsInBooster;
			playerCol.col = col.gameObject;
			playerCol.colState = Define.ColState.Exit;

			playerCol.Execute();
		}

		public void OnEvent(IEvent iEvent) {
		}
	}
}
