/*
 * Destroys each direct child named "LOD0" at start; deeper descendants are not searched.
 */
using UnityEngine;

namespace RALNEZO
{
	public class LODControl : MonoBehaviour
	{
		void Start()
		{
            foreach (Transform tx in transform)
            {
                if (tx.gameObject.name == "LOD0")
                {
                    Destroy(tx.gameObject);
                }
            }
        }
	}
}
