using UnityEngine;

namespace RALNEZO
{
    /// <summary>
    /// Rolls a traffic car body sideways from its own lateral velocity. The parent must carry a
    /// CarStock.
    /// </summary>
    public class JiggleNPC : MonoBehaviour
    {
        public float maxRoll = 10.0f;           // roll 최대 각도 (Degrees) // 30도까지면 적당
        public float velocityAmpFactor = 20.0f; // 앞뒤 휠 간 차이 값 (velocityDelta)을 증폭
        public float velocityThreshold = 2.0f;  // 차이 값이 이 값보다 작으면 속력 값은 0이 된다.
        public float rollSpeedFactor = 0.1f;    // 증폭된 velocityAmp 값이 각도로 바꾸는 비율 자유도 배율
        
        private Transform myTx;

        private Vector3 prevPos = Vector3.zero;
        private Quaternion prevRot = Quaternion.identity;

        private CarStock stock;
        // Use this for initialization
        void Start()
        {
            myTx = transform;
            stock = myTx.parent.GetComponent<CarStock>();
            if(null == stock)
            {
                Dev.Log.Error("[RALNEZO] Cannot find carstock from parent [" + myTx.parent.name + "] of [" + gameObject.name);
                // Only this component is destroyed, and the rest of Start still runs. FixedUpdate
                // is never called afterwards.
                Destroy(this);
            }
            prevPos = myTx.position;
            prevRot = myTx.rotation;
        }

        void OnDisable()
        {
            CancelInvoke();
        }

        void FixedUpdate()
        {
            // 현재 위치
            Vector3 curPos = myTx.position;
            // Velocity is taken from the change in position between physics steps.
            Vector3 delta = curPos - prevPos;
            // 속도 구하기
            Vector3 velocity = delta / Time.deltaTime;
            // 해당 차량 좌표 기준으로 속도
            velocity = Quaternion.Inverse(prevRot) * velocity;
            // Velocity is measured in the car's frame from the previous step, so x is sideways
            // slip. For example, 3 units/s times 20 is 60, clamped to 10 and negated to -10
            // degrees.
            float val = velocity.x;
            // 속력이 threshold 값보다 낮으면 처리않고, 아니면 ...
            if (Mathf.Abs(val) < velocityThreshold) val = 0;
            val *= velocityAmpFactor;
            // 최대값이... 40이면 각도 10도...?
            val = - Mathf.Clamp(val, -maxRoll, maxRoll);
            // Zero Speed... 보간 적어지네..

            // 2013_08_20
            // 덜컹거리는 원인: 차가 멈춰있는데, CarStock의 SpeedFactor이 덜 줄어들었을 때 진동하는 차 본 모습.
            // 차가 멈추는 순간 속력은 0이 되지만, 0이 되기 전까진 angle delta 때문에 흔들림
            // 차가 멈춘 후, 속력이 0이 되고 그 뒤로 일정한 비율(smoothing)로 감소하면, 흔들리는 듯하다가 결국 0으로 바꿔주면 사라지게 된다.
            val *= stock.SpeedFactor;
            // Rotation

            // 2013_08_21
            // 덜컹거리는 원인을 찾음
            Quaternion targetRot = Quaternion.Euler(0, 0, val);
            // Easing by rollSpeedFactor each step smooths the roll, so a threshold cut to zero
            // does not snap the body.
            myTx.localRotation = Quaternion.Slerp(myTx.localRotation, targetRot, rollSpeedFactor);

            // 2013_08_20
            // 멈추고 다시 가기 시작할때 이미 CarStock이 갱신되므로, 자연스럽게 동작하게 된다.
            // Store Values
            prevPos = myTx.position;
            prevRot = myTx.rotation;
        }
    }
}
