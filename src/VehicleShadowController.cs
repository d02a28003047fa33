/*
 * Each physics step places this object at its starting height under the sibling "Geometry"
 * transform, facing down and turned to the geometry's yaw. Geometry is looked up in Start, and
 * positioning is skipped while it is null. On resume from pause, it raises a LostRTShadow event
 * with weak references to the parent object and the geometry, plus the prefab name from the
 * parent's CarStock.
 */
using System;
using Exception = System.Exception;

using UnityEngine;

namespace RALNEZO
{
    public class VehicleShadowController : MonoBehaviour
    {
        Transform geometry;
        Transform tx;
        Renderer render;

        float originY;

        void Awake()
        {
            this.tx = this.transform;
            // The height captured here is kept for every later frame.
            this.originY = this.tx.position.y;
            
            this.render = this.gameObject.renderer;
            Evaluation.ASSERT(this.render);
        }

        void Start()
        {
            this.geometry = this.tx.parent.Find("Geometry");
        }

        void FixedUpdate()
        {
            ShadowPositionCalc();
        }

        void OnApplicationPause(bool paused)
        {
            if (false == paused)
            {
                // Only a resume (paused == false) raises the event.
                LostRTShadow rtEvent = LostRTShadow.Instance();
                rtEvent.gameObjRef = new WeakReference(this.tx.parent.gameObject);
                rtEvent.geomTxRef = new WeakReference(this.geometry);
                rtEvent.prefabName = this.tx.parent.GetComponent<CarStock>().PrefabName;
                rtEvent.Execute();
            }
        }

        void OnDestroy()
        {
            this.geometry = null;
            this.tx = null;
            this.originY = 0f;
        }

        void ShadowPositionCalc()
        {
            if (null == this.geometry) return;

            // move
            Vector3 geomPt = this.geometry.position;
            geomPt.y = this.originY;

            // rotate
            float geomRotY = this.geometry.rotation.eulerAngles.y;

            transform.position = geomPt;
            // Euler(90, yaw, 0) applies the X tilt first and the yaw about world up last.
            transform.rotation = Quaternion.Euler(90f, geomRotY, 0f);
        }
    }
}
