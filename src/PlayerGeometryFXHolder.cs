/*
 * Publishes the most recently awakened instance through the static Inst field and clears that
 * field when the instance is destroyed.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerGeometryFXHolder : MonoBehaviour 
    {
        public static PlayerGeometryFXHolder Inst = null;

        void Awake()
        {
            Inst = this;
        }

        void OnDestroy()
        {
            Inst = null;
        }
    }
}
