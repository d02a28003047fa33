/*
 * Blends this object's local pose from its starting pose toward a sibling target's local pose by
 * the player's speed factor, each physics step. A factor of 0 keeps the start pose, 1 matches the
 * target, and 0.5 lands halfway.
 */
using UnityEngine;

namespace RALNEZO
{
    public class LocalTransformWithSpeed : MonoBehaviour
    {
        public Transform target;
        private Transform myTx;
        private Vector3 fromPos;
        private Quaternion fromRot;

        void Start()
        {
            Evaluation.ASSERT(target);
            // Both objects must share a parent, so their local poses are in the same space.
            Evaluation.ASSERT(target.parent.gameObject.GetInstanceID() == transform.parent.gameObject.GetInstanceID(), "[RALNEZO] must be a same parent");
            Evaluation.ASSERT(null == gameObject.GetComponent<LocalTransformSwitcher>(), "[RALNEZO] cannot be with the LocalTransformSwitcher");
            myTx = transform;
            fromPos = myTx.localPosition;
            fromRot = myTx.localRotation;
        }

        void FixedUpdate()
        {
            float ratio = PlayerStock.Inst.SpeedFactor;
            // 위치는 Lerp
            myTx.localPosition = fromPos * (1.0f - ratio) + target.localPosition * ratio;
            // 각도는 Slerp
            myTx.localRotation = Quaternion.Slerp(fromRot, target.localRotation, ratio);
        }
    }
}
