using UnityEngine;

namespace RALNEZO
{
    /// <summary>
    /// Holds the display fields of one notice reward entry.
    /// </summary>
    public class NoticeReward : MonoBehaviour 
    {
        public UISprite img;
        public UITexture gachaImg;
        public UISprite mark;
        public UILabel uiName;
        public UILabel level;
        public UILabel count;
    }
}
