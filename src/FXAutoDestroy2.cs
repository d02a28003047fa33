/*
 * Polls the FX on its own object each physics step, and once nothing is playing, removes itself
 * and returns that FX to the pool.
 */
using UnityEngine;

namespace RALNEZO
{
    public class FXAutoDestroy2 : MonoBehaviour
    {
        private FX fx;

        void Start()
        {
            fx = this.gameObject.GetComponent<FX>();
        }

        void FixedUpdate()
        {
            if (fx.IsPlaying())
                return;

            Destroy(this);
            FXFactory.RELEASE(ref fx);
        }

    }
}
