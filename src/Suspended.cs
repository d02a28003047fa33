/*
 * Base component that declares two protected delegate fields and four empty virtual hooks for
 * subclasses to override. Nothing in this class invokes them.
 */
using UnityEngine;

namespace RALNEZO
{
    public class Suspended : MonoBehaviour
    {
        protected Delegator.VOID fixedUpdate;
        protected Delegator.VOID update;

        protected virtual void DcStart()
        {
        }

        protected virtual void DcFixedUpdate()
        {
        }

        protected virtual void DcUpdate()
        {
        }

        protected virtual void DcOnGUI()
        {
        }

    }

}
