/*
 * An obsolete component holding an inspector-assigned array of GameObjects.
 */
using System;
using UnityEngine;

namespace RALNEZO
{
    [Obsolete]
    public class VehicleList : MonoBehaviour
    {
        public GameObject[] arr;
    }
}
