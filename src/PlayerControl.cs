/*
 * Declares an empty MonoBehaviour named PlayerControl, with no members.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerControl : MonoBehaviour
    {
    }
}
