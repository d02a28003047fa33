/*
 * Moves a car along its cell on each physics step at CarStock's current speed while drifting
 * sideways at a random rate. OnEnable schedules ResetShift once, which picks shiftSpeed between -2
 * and 2 units per second. Each step applies the sideways shift first and then lets the cell
 * advance the position and return the heading. The combined displacement is stored in
 * CarStock.worldDelta, where Reactor.IsBlocked reads it. The component destroys itself on
 * GameOver.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class SemiParallelMove : MonoBehaviour, EventManager.IHandler
    {
        private Transform tx;
        private CarStock mStock;
        public float shiftSpeed = 0f;
        private float maxShiftSpeed = 2f;

        public static SemiParallelMove Get(GameObject go)
        {
            return Create(go);
        }

        public static SemiParallelMove Create(GameObject go)
        {
            SemiParallelMove spm = go.GetComponent<SemiParallelMove>();
            if (null == spm)
            {
                spm = go.AddComponent<SemiParallelMove>();
            }
            spm.enabled = true;

            return spm;
        }

        public static void Disable(GameObject go)
        {
            SemiParallelMove spm = go.GetComponent<SemiParallelMove>();
            if (null != spm)
            {
                spm.enabled = false;
            }
        }

        void Awake()
        {
            tx = transform;
            mStock = gameObject.GetComponent<CarStock>();
            GameOver.Register(this);
        }
        void OnEnable()
        {
            // The integer Random.Range(0, 2) yields 0 or 1, so the shift speed is picked after 0
            // or 1 second, once per enable.
            Invoke("ResetShift", (float)UnityEngine.Random.Range(0, 2));
        }

        void OnDestroy()
        {
            GameOver.Unregister(this);
        }

        void FixedUpdate()
        {
            if (Time.deltaTime == 0f)
            {
                return;
            }
           
            Cell celCurrent = mStock.cell;
            // Cars without a cell only log a warning and do not move.
            if (null == celCurrent)
            {
                Dev.Log.Warning("[RALNEZO] This [" + gameObject.name + "] is not created by manager.");
                return;
            }

            mStock.UpdateSpeed();
            float spdRun = mStock.curSpeed * Time.deltaTime;
            float spdShift = shiftSpeed * Time.deltaTime;

            Vector3 shift = tx.right * spdShift;

            CarStock.PositionInfo nextInfo = mStock.posInfo;
            Vector3 oldPos = tx.position;
            // The sideways shift is applied before ParallelMove, so the cell advances from the
            // shifted position by spdRun and sets the heading.
            tx.position += shift;
            Quaternion headTo;
            tx.position = celCurrent.ParallelMove(tx.position, spdRun, ref nextInfo, out headTo);
            tx.rotation = headTo;

            // worldDelta includes both the sideways shift and the forward run for this step.
            mStock.worldDelta = tx.position - oldPos;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent as GameOver != null)
            {
                Destroy(this);
            }
        }
        void ResetShift()
        {
            var min = -maxShiftSpeed;
            var max = maxShiftSpeed;
            shiftSpeed = UnityEngine.Random.Range(min, max);
        }
    }
}
