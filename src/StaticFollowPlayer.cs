/*
 * Each physics step places this object under the player at a fixed height of -1.
 */
using UnityEngine;

namespace RALNEZO
{
    public class StaticFollowPlayer : MonoBehaviour
    {
        void FixedUpdate()
        {
            Vector3 playerPos = Player.Inst.transform.position;
            playerPos.y = -1f;

            transform.position = playerPos;
        }
    }
}
