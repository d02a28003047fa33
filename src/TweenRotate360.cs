/*
 * Spins the object about -Z one full turn per durationSec, driven by RealTime.deltaTime.
 */
using UnityEngine;

namespace RALNEZO
{
    public class TweenRotate360 : MonoBehaviour
    {
        public float durationSec = 1f;
        float angleSpeed = 1f;

        void OnEnable()
        {
            // For example, 2 s gives 180°/s; changes to durationSec apply only on the next enable.
            this.angleSpeed = 360f / this.durationSec;
        }

        void Update()
        {
            transform.Rotate(-Vector3.forward, this.angleSpeed * RealTime.deltaTime);
        }
    }
}
