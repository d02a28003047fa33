/*
 * Holds the widget references of one gacha list entry, which the season list fills as either a car
 * or an item.
 */
using UnityEngine;

namespace RALNEZO
{
    public class GachaChild : MonoBehaviour
    {
        public UITexture imgGacha;
        public UISprite imgItem;

        public GameObject gacha;
        public GameObject item;
        public GameObject level;

        public UISprite mark;
        public UILabel uiName;

        void Start()
        {
            Evaluation.ASSERT(mark);
            Evaluation.ASSERT(uiName);
        }
    }
}
