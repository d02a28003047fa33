/*
 * Tilts and lifts the player's car body each physics step from the player stock's speed change and
 * steering change. FixedUpdate runs whichever method the update delegate holds. Drift events
 * switch between NormalUpdate and DriftUpdate. NormalUpdate drops to NothingUpdate once the body
 * has settled flat, and NothingUpdate returns to NormalUpdate when speed or steering changes
 * again. All three update prevSpeed, so speed change is always measured against the previous step.
 */
using UnityEngine;

namespace RALNEZO
{
    public class JigglePlayer : MonoBehaviour, EventManager.IHandler
    {
        // Player only
        public float speedAmpFactor = 50.0f;
        public float wheelAmpFactor = 0.5f;
        // 기울기 최대치
        public float maxPitch = 2.0f;
        public float maxRoll = 15.0f;
        public float randomRoll = 5.0f;
        public float driftRatioHeight = 0.5f;
        public float normalRatioHeight = 0.2f;
        // 문턱값
        public float speedThreshold = 0.02f;
        /// <summary>
        /// Used against raw quaternion components in OnStateCheck, not degrees: for a pure roll, z
        /// is sin(angle/2), so 0.005 is about 0.57 degrees.
        /// </summary>
        public float angleThreshold = 0.005f;

        private float prevSpeed = 0;
        private Transform myTx;
        private CarStock stock;
        private System.Action update;

        // Use this for initialization
        void Start()
        {
            myTx = transform;
            stock = PlayerStock.Inst;
            update = NormalUpdate;

            StartDrift.Register(this);
            EndDrift.Register(this);
        }

        void OnDestroy()
        {
            StartDrift.Unregister(this);
            EndDrift.Unregister(this);
        }

        void FixedUpdate()
        {
            update();
        }

        public void OnEvent(IEvent iEvent)
        {
            // 드리프트 시작시
            if (iEvent is StartDrift)
            {
                update = DriftUpdate;
            }
            // 드리프트 끝날시
            else if (iEvent is EndDrift)
            {
                update = NormalUpdate;
            }
        }
        
        /// <summary>
        /// Once both the roll (z) and pitch (x) components are under the threshold, the body is
        /// snapped exactly flat at zero offset and parked in NothingUpdate, which stops further
        /// Slerp and height work.
        /// </summary>
        void OnStateCheck(float speedDelta)
        {
            // 휠 기울어짐. 차 기울어짐(피치). - 문턱값보다 낮으면!
            if (Mathf.Abs(myTx.localRotation.z) < angleThreshold)
            {
                if (Mathf.Abs(myTx.localRotation.x) < angleThreshold)
                {
                    myTx.localRotation = Quaternion.identity;
                    myTx.localPosition = Vector3.zero;
                    update = NothingUpdate;
                }
            }
        }

        void NothingUpdate()
        {
            float delta = stock.curSpeed - prevSpeed;

            if (Mathf.Abs(stock.angleDelta) < angleThreshold && Mathf.Abs(delta) < speedThreshold)
            {
                prevSpeed = stock.curSpeed;
                return;
            }

            update = NormalUpdate;
        }

        // 보통의 흔들림
        void NormalUpdate()
        {
            // 2013_07_19 잘못된 계산식이었음
            float deltaTime = Time.deltaTime;
            // Example: a speed rise of 0.02 in one step gives deltaValue 1, so pitch is -1 degree.
            // Any slowdown makes -deltaValue positive, and the clamp turns that into 0, so the
            // body pitches only one way.
            float deltaValue = (stock.curSpeed - prevSpeed) * speedAmpFactor;
            // Dividing by the step time turns steering change into a rate: angleDelta 0.1 over a
            // 0.02 s step, with factor 0.5, gives 2.5 degrees before the ±maxRoll clamp.
            float value = stock.angleDelta * wheelAmpFactor / deltaTime;
            // pitch
            float pitch = Mathf.Clamp(-deltaValue, -maxPitch, 0.0f);
            // roll
            float roll = Mathf.Clamp(value, -maxRoll, maxRoll);
            roll *= stock.SpeedFactor;
            Quaternion target = Quaternion.Euler(pitch, 0, roll);
            myTx.localRotation = Quaternion.Slerp(myTx.localRotation, target, 0.1f);
            prevSpeed = stock.curSpeed;
            SetHeight(normalRatioHeight);
            OnStateCheck(deltaValue);
        }

        // 드리프트 중 흔들림
        void DriftUpdate()
        {
            // 2013_07_19 잘못된 계산식이었음
            float deltaTime = Time.deltaTime;
            float value = stock.angleDelta * wheelAmpFactor / deltaTime;
            // roll
            float roll = Mathf.Clamp(value, -maxRoll, maxRoll); ;

            // The random term is added after the clamp, so before SpeedFactor scaling the roll can
            // reach maxRoll plus randomRoll (20 degrees with the defaults). DriftUpdate never
            // calls OnStateCheck, so it keeps shaking until EndDrift.
            float randomValue = Random.Range(-randomRoll, randomRoll);
            roll += randomValue;
            roll *= stock.SpeedFactor;

            Quaternion target = Quaternion.Euler(0, 0, roll);
            myTx.localRotation = Quaternion.Slerp(myTx.localRotation, target, 0.1f);
            prevSpeed = stock.curSpeed;
            SetHeight(driftRatioHeight);
        }

        /// <summary>
        /// Height depends only on the current roll, and the absolute sine makes 10 and 350 degrees
        /// give equal lift. Example: 10 degrees gives 0.8 * 0.174 = 0.139, then about 0.028 at
        /// ratio 0.2, or 0.069 while drifting.
        /// </summary>
        void SetHeight(float ratioHeight)
        {
            // 차폭의 80%여야 한다는 이야기
            const float factor = 0.8f;
            // delta Z
            float deltaZ = myTx.localEulerAngles.z;
            // 2013_08_20
            // Y축 상승 값을 roll 값에 의존시키려 했으나, 실패. 상수 값이 아닌 vehicle의 width로 특정지었음... 실패

            // 2013_08_21
            // 드리프트 도중 노멀로 돌아오면서 휠 간격 보정됨
            // 결국 Z각도가 변하는 정도의 비례하여 작대기 높이 보정
            // 왕복 운동 -> sin 적용
            // effective height 계산
            float baseA = factor * Mathf.Abs( Mathf.Sin(Mathf.Deg2Rad * deltaZ) );
            // ratio height 만큼만 적용
            baseA *= ratioHeight;
            // Local Height
            Vector3 localPos = myTx.localPosition;
            myTx.localPosition = new Vector3(localPos.x, baseA, localPos.z);
        }
    }
}
