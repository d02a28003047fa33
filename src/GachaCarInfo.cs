/*
 * Holds a car-info UI texture and clears its image whenever the component is disabled.
 */
using UnityEngine;

namespace RALNEZO
{
    public class GachaCarInfo : MonoBehaviour
    {
        public UITexture tex;

		void Start ()
		{
            Evaluation.ASSERT(tex);
		}

		void OnDisable()
		{
            if (null != tex)
            {
                tex.mainTexture = null;
            }
		}
    }
}
