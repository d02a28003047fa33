/*
 * Holds one GameObject reference, root, for other components to read.
 */
using UnityEngine;

namespace RALNEZO
{
    public class AccessToRoot : MonoBehaviour
    {
        public GameObject     root;
    }
}
