/*
 * Base for runtime content that records when it last changed, so readers can compare that time
 * with their own last access.
 */
using UnityEngine;

namespace RALNEZO.Content
{
    public class IInstance :IContent
    {
        /// <summary>
        /// float.MinValue means the object has never changed, so IsDirty returns false for every
        /// access time until Dirty is first called.
        /// </summary>
        public float dirtyAt = float.MinValue;        
        public IInstance()
        {
        }

        public void Dirty() {
            this.dirtyAt = Time.realtimeSinceStartup; 
        }
        /// <summary>
        /// Strict comparison: a reader whose access time equals dirtyAt treats the data as
        /// unchanged.
        /// </summary>
        public bool IsDirty(float lastAccesstime) { 
            return (lastAccesstime < this.dirtyAt); 
        }

    }
}
