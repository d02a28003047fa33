/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace RALNEZO
{
    public class Carrot : MonoBehaviour
    {
    }   
}
