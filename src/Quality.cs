/*
 * A UI click handler that raises or lowers Unity's quality level, depending on upward, and shows
 * the new level index in the label.
 */
using UnityEngine;

namespace RALNEZO
{
    public class Quality : MonoBehaviour
    {
        public UILabel label;
        public bool upward;

        void Start()
        {
            label.text = QualitySettings.GetQualityLevel().ToString();
        }

        public void OnClick()
        {
            if (upward)
            {
                // Passing false leaves the expensive changes, such as anti-aliasing, unapplied.
                QualitySettings.IncreaseLevel(false);
            }
            else
            {
                QualitySettings.DecreaseLevel(false);
            }

            label.text = QualitySettings.GetQualityLevel().ToString();
        }
    }
}
