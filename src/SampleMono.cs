/*
 * Forwards Unity's Update and FixedUpdate to the base class's update and fixedUpdate invocations,
 * with empty DcStart, DcUpdate and DcFixedUpdate overrides.
 */
using UnityEngine;

namespace RALNEZO
{
    public class SampleMono : DCLobbyMonoFast
    {
        void Awake()
        {
        }

        protected override void DcStart()
        {
        }

        void Update()
        {
            this.update.Invoke();
        }

        protected override void DcUpdate()
        {
        }

        void FixedUpdate()
        {
            this.fixedUpdate.Invoke();
        }

        protected override void DcFixedUpdate()
        {
        }
    }
}
