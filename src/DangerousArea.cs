/*
 * Creates an invisible trigger box that follows an owner transform and covers a larger area than
 * the owner's own BoxCollider. Create builds the object, Open records the owner and sizes the box,
 * and LateUpdate then copies the owner's position and rotation every frame. If the owner is
 * destroyed, or has no BoxCollider, the area destroys itself.
 */
using System;
using UnityEngine;

namespace RALNEZO
{
    public class DangerousArea : MonoBehaviour
    {
        public Transform owner;

        private Transform myTx;

        /// <summary>
        /// Open runs before the layer is set, so the BoxCollider it adds is already on the object
        /// when SetLayerRecursive places it on the dangerous-area layer.
        /// </summary>
        public static DangerousArea Create(Transform _owner)
        {
            GameObject obj = new GameObject("DangerousArea_" + _owner.gameObject.name);
            DangerousArea danger = obj.AddComponent<DangerousArea>();
            danger.Open(_owner);

            Utility.SetLayerRecursive(obj, MonoSingletonUndying<Layers>.Inst.dangerousAreaLayer);
            return danger;
        }

        private void LateUpdate()
        {
            // This also covers an owner that had no BoxCollider, because SetupCollider cleared the
            // owner field in that case.
            if (owner == null)
            {
                UnityEngine.Object.Destroy(gameObject);
                return;
            }

            myTx.position = owner.position;
            myTx.rotation = owner.rotation;
        }

        //
        // Internal logic
        //
        private void Open(Transform _owner)
        {
            owner = _owner;
            myTx = transform;

            SetupCollider();
        }

        private void SetupCollider()
        {
            if (null == owner)
            {
                return;
            }

            BoxCollider boxOwner = owner.GetComponent<BoxCollider>();
            if (null == boxOwner)
            {
                owner = null;
                return;
            }

            BoxCollider box = gameObject.GetComponent<BoxCollider>();
            if (null == box)
            {
                box = gameObject.AddComponent<BoxCollider>();
            }

            // Only x and z grow, and y is copied unchanged. For example, an owner x size of 2 with
            // an expand x of 0.5 becomes 3, while z grows by 2.2 times its expand value.
            Vector3 newSize = boxOwner.size;
            newSize.x += MonoSingletonUndying<Pref>.Inst.interAct.dangerousAreaExpand.x * 2f;
            newSize.z += MonoSingletonUndying<Pref>.Inst.interAct.dangerousAreaExpand.z * 2.2f;
            box.size = newSize;
            box.isTrigger = true;
        }
    }
}
