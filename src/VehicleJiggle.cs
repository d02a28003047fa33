/*
 * Eases the object's local rotation toward a tilt taken from the player's speed change and turn.
 * Pitch is the negated speed delta times var1, clamped to [-var3, 0]. Roll is angleDelta times
 * var2, clamped to ±var4. Each physics step slerps 10% of the way toward the target.
 */
using System;
using UnityEngine;

namespace RALNEZO
{
    /// <summary>
    /// Deprecated. use JiggleNPC, JigglePlayer instead
    /// </summary>
    [Obsolete("Deprecated. use JiggleNPC, JigglePlayer instead")]
    public class VehicleJiggle : MonoBehaviour
    {
        float prevSpeed;
        Transform myTx;
        
        void Start()
        {
            this.myTx = transform;
        }

        void FixedUpdate()
        {
            float angle         = PlayerStock.Inst.angleDelta;

            float diffSpeed     = PlayerStock.Inst.curSpeed - this.prevSpeed;
            // A speed increase gives a negative pitch; a slowdown gives a positive value, which
            // the clamp turns into 0.
            float xRot          = Mathf.Clamp(-1f * diffSpeed * DevSetup.Inst.var1, -DevSetup.Inst.var3, 0f);
            float zRot          = Mathf.Clamp(angle * DevSetup.Inst.var2, -DevSetup.Inst.var4, DevSetup.Inst.var4);

            Quaternion q = Quaternion.Euler(xRot, 0f, zRot);
            this.myTx.localRotation = Quaternion.Slerp(this.myTx.localRotation, q, 0.1f);

            this.prevSpeed = PlayerStock.Inst.curSpeed;
        }
    }
}
