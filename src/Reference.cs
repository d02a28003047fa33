/*
 * Typed wrapper over a WeakReference: Set stores a target without keeping it alive, and Get casts
 * the current target back to T.
 */
using System;

namespace RALNEZO
{
    public class Reference<T>
    {
        private WeakReference _target = new WeakReference(null);

        public void Set(T t)
        {
            _target.Target = t;
        }

        public void Set(Reference<T> reference)
        {
            Set(reference.Get());
        }

        public T Get()
        {
            return (T)_target.Target;
        }
    }
}
