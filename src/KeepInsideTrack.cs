/*
 * Pulls a car back inside the track each frame, after the other updates have run. It reads the
 * car's sideways offset from CarStock.posInfo.shiftDist. When that offset is past a limit, it
 * moves the transform along its right axis back to the limit. Start sets the limits once from the
 * track half width in Pref, narrowed by 2 units, so they sit evenly on both sides of the center.
 * Like the movers, it registers for GameOver and destroys itself on that event.
 */
using UnityEngine;
using System;
using RALNEZO;

namespace RALNEZO {
    // Behavior : Limit the actor go position insert inside track.
    public class KeepInsideTrack : MonoBehaviour, EventManager.IHandler {
        Transform tx;
        float rightLimit;
        float leftLimit;
        CarStock mStock;

        public static KeepInsideTrack Get(GameObject go) {
            return Create(go);
        }

        public static KeepInsideTrack Create(GameObject go) {
            KeepInsideTrack comp = go.GetComponent<KeepInsideTrack>();
            if (null == comp) {
                comp = go.AddComponent<KeepInsideTrack>();
            }
            comp.enabled = true;

            return comp;
        }

        public static void Disable(GameObject go) {
            KeepInsideTrack comp = go.GetComponent<KeepInsideTrack>();
            if (null != comp) {
                comp.enabled = false;
            }
        }

        private void Awake() {
            GameOver.Register(this);
        }

        void Start() {
            tx = transform;
            mStock = gameObject.GetComponent<CarStock>();
            float halfWidth = MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth;
            // The 2-unit margin keeps the car off the edge; e.g. a half width of 10 gives limits
            // -8 and 8.
            halfWidth -= 2f;

            rightLimit = halfWidth;
            leftLimit = -halfWidth;
        }

        private void OnDestroy() {
            GameOver.Unregister(this);
        }

        void LateUpdate() {
            // check pause
            if (Time.deltaTime == 0f) {
                // A zero frame delta is taken as a pause, and no correction is made then.
                return;
            }

            // The offset is read as last stored; the correction moves the transform but does not
            // write shiftDist.
            float shiftDist = mStock.posInfo.shiftDist;

            // If cross to left
            if (shiftDist < leftLimit) {
                // Go back to left limit.
                var pos = tx.right * (leftLimit - shiftDist);
                // Example: shiftDist -9.5 against a left limit of -8 adds right * 1.5, moving 1.5
                // units to the right.
                tx.position += pos;
            }
            // If cross to right
            else
                if (rightLimit < shiftDist) {
                    // Go back to right limit.
                    var pos = tx.right * (rightLimit - shiftDist);
                    // Example: shiftDist 8.6 against a right limit of 8 adds right * -0.6, moving
                    // 0.6 units to the left.
                    tx.position += pos;
                }
        }

        #region Event handling
        /// <summary>
        /// A GameOver event removes only this component.
        /// </summary>
        public void OnEvent(IEvent iEvent) {
            if (iEvent is GameOver) {
                UnityEngine.Object.Destroy(this);
            }
        }
        #endregion
    }
}
