/*
 * Holds an array of GameObjects, targets, for other components to read.
 */
using UnityEngine;

namespace RALNEZO
{
    public class BoosterTint : MonoBehaviour
    {
        public GameObject[]   targets;
    }
}
