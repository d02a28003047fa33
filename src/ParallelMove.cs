/*
 * Moves a car forward along its current track cell on each physics step. It refreshes the speed on
 * the car's CarStock and asks the cell for the new position and rotation. It applies both through
 * the Rigidbody and stores the displacement in worldDelta. Create destroys any InverseParallelMove
 * on the object, so only one direction drives it. The component registers for GameOver in Awake
 * and destroys itself on that event.
 */
using UnityEngine;
using System;
using RALNEZO;

namespace RALNEZO {
    // Behavior : Actor go goes forward along insertedCell's transform.direction.
    public class ParallelMove : MonoBehaviour, EventManager.IHandler {
        CarStock mStock;
        Rigidbody rig;

        public static ParallelMove Get(GameObject go) {
            return Create(go);
        }

        public static ParallelMove Create(GameObject go) {
            // The backward mover is removed first so the two never both push the rigidbody.
            InverseParallelMove inv = go.GetComponent<InverseParallelMove>();
            if (null != inv) {
                UnityEngine.Object.Destroy(inv);
            }

            ParallelMove comp = go.GetComponent<ParallelMove>();
            if (null == comp) {
                comp = go.AddComponent<ParallelMove>();
            }
            comp.enabled = true;

            return comp;
        }

        public static void Disable(GameObject go) {
            ParallelMove comp = go.GetComponent<ParallelMove>();
            if (null != comp) {
                comp.enabled = false;
            }
        }

        private void Awake() {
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
            // With no cell there is no track to follow, so the step is skipped with a warning.
            if (null == cell) {
                Dev.Log.Warning(String.Format("[RALNEZO] This [{0}] is not created by manager.", this.gameObject.name));
                return;
            }

            mStock.UpdateSpeed();
            // Example: curSpeed 30 over a 0.02 s fixed step moves 0.6 units.
            float deltaMove = mStock.curSpeed * Time.deltaTime;

            var posInfo = mStock.posInfo;
            var prevPos = rig.position;

            Quaternion deltaRotation;
            // Unlike the inverse mover, this calls the cell's forward variant with the same
            // arguments.
            var newPos = cell.ParallelMove(rig.position, deltaMove, ref posInfo, out deltaRotation);

            rig.MovePosition(newPos);
            rig.MoveRotation(deltaRotation);
            // The displacement is new position minus the pre-move position.
            mStock.worldDelta = newPos - prevPos;
        }

        #region Event
        public void OnEvent(IEvent iEvent) {
            if (iEvent is GameOver) {
                UnityEngine.Object.Destroy(this);
            }
        }
        #endregion // Event
    }
}
