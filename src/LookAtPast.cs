/*
 * Builds a child object, through CREATE and Open, that turns each physics step to face its own
 * direction of travel in world space.
 */
using UnityEngine;

namespace RALNEZO
{
    public class LookAtPast : MonoBehaviour
    {
        private Transform myTx;
        // 이동방향 길이 결정 - 과거의 것 저장
        private Vector3 prevPos = Vector3.zero;

        public static LookAtPast CREATE(Vector3 localPos, Transform target)
        {
            GameObject go = new GameObject();
            go.name = "LookAtPast";
            LookAtPast lookAtPast = go.AddComponent<LookAtPast>();
            lookAtPast.Open(localPos, target);
            return lookAtPast;
        }

        void Awake()
        {
            myTx = transform;
        }

        void FixedUpdate()
        {
            // move vector
            Vector3 diff = myTx.position - prevPos;
            // 이동 거리가 최소 미만일 경우는 흔들리지 않아야 한다.
            if (diff.sqrMagnitude < 0.01f)
            {
                // Below 0.1 units of travel (0.01 squared), prevPos is not updated. Small moves
                // therefore add up until they pass that distance, and only then turn the object.
                return;
            }
            // to quaternion
            Quaternion quat = Quaternion.LookRotation(diff);
            // apply
            myTx.rotation = quat;
            // prev pos
            prevPos = myTx.position;
        }

        public void Open(Vector3 localPos, Transform target)
        {
            transform.parent = target;
            transform.rotation = target.rotation;
            transform.localPosition = localPos;
            prevPos = transform.position;
        }
    }
}
