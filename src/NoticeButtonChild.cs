/*
 * Holds the label of one notice list button, which NoticeList reads to write each notice title.
 */
using UnityEngine;

namespace RALNEZO
{
    public class NoticeButtonChild : MonoBehaviour 
    {
        public UILabel label;

        void Start()
        {
            Evaluation.ASSERT(label);
        }
    }
}
