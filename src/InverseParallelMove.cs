/*
 * Moves a car backward along its current track cell on each physics step. It refreshes the speed
 * on the car's CarStock and turns it into this step's distance. It then asks the cell for the new
 * position and rotation, applies both through the Rigidbody, and stores the displacement in
 * worldDelta. Create keeps it exclusive with ParallelMove on the same object. It registers for
 * GameOver in Awake, unregisters in OnDestroy, and removes itself when that event arrives.
 */
using UnityEngine;
using System;
using RALNEZO;

namespace RALNEZO {
    // Behavior : Actor go goes backward along insertedCell's transform direction.
    public class InverseParallelMove : MonoBehaviour, EventManager.IHandler {
        private CarStock mStock;
        private Rigidbody rig;

        /// <summary>
        /// Get never returns null, because it goes through Create: asking for the component adds it
        /// if absent and enables it.
        /// </summary>
        public static InverseParallelMove Get(GameObject go) {
            return Create(go);
        }

        public static InverseParallelMove Create(GameObject go) {
            // The forward mover is removed first so the two never both drive the rigidbody;
            // Unity's Destroy takes effect at the end of the frame.
            ParallelMove forward = go.GetComponent<ParallelMove>();
            if (null != forward) {
                UnityEngine.Object.Destroy(forward);
            }

            InverseParallelMove comp = go.GetComponent<InverseParallelMove>();
            if (null == comp) {
                comp = go.AddComponent<InverseParallelMove>();
            }
            // Re-enables a component that Disable turned off earlier.
            comp.enabled = true;

            return comp;
        }

        public static void Disable(GameObject go) {
            InverseParallelMove comp = go.GetComponent<InverseParallelMove>();
            if (null != comp) {
                comp.enabled = false;
            }
        }

        private void Awake() {
            // Cached once here; FixedUpdate moves the car only through this rigidbody.
            rig = base.rigidbody;
            // The cell, speed and position info all come from a CarStock on the same object.
            mStock = gameObject.GetComponent<CarStock>();

            GameOver.Register(this);
        }

        private void OnDestroy() {
            GameOver.Unregister(this);
        }

        private void FixedUpdate() {
            Cell cell = mStock.cell;
            // Without a cell there is no track to follow, so the step is skipped with a warning.
            if (null == cell) {
                Dev.Log.Warning(String.Format("[RALNEZO] This [{0}] is not created by manager.", this.gameObject.name));
                return;
            }

            // Speed is refreshed before use, so the distance uses this step's speed; e.g. curSpeed
            // 20 with a 0.02 s fixed step gives deltaMove 0.4.
            mStock.UpdateSpeed();
            float deltaMove = mStock.curSpeed * Time.deltaTime;

            var posInfo = mStock.posInfo;
            // Saved before the move so worldDelta can be taken afterwards.
            var prevPos = rig.position;

            Quaternion deltaRotation;
            // posInfo is the car's own PositionInfo (a class), so the cell's updates to it reach
            // the car.
            var newPos = cell.ParallelMoveInverse(rig.position, deltaMove, ref posInfo, out deltaRotation);

            rig.MovePosition(newPos);
            // The rotation the cell returns is applied as the rigidbody's new rotation.
            rig.MoveRotation(deltaRotation);

            // Example: a move from (0,0,10) to (0,0,9.6) stores (0,0,-0.4).
            mStock.worldDelta = newPos - prevPos;
        }

        #region Event
        /// <summary>
        /// A GameOver event removes only this component; the car object itself stays.
        /// </summary>
        public void OnEvent(IEvent iEvent) {
            if (iEvent is GameOver) {
                UnityEngine.Object.Destroy(this);
            }
        }
        #endregion // Event
    }
}
