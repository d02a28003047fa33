/*
 * Shows one of four drift direction markers, picked by Define.DriftDirection, and replays the
 * alpha and scale tweens on this object each time. Hide turns all four markers off. Show always
 * hides first, so at most one marker is active at a time. UIDriveDrift reads the markers'
 * activeInHierarchy to tell whether a sign is up.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class UIDriftSign : MonoBehaviour
    {
        TweenScale scaleTween;
        TweenAlpha alphaTween;

        public GameObject toLeft;
        public GameObject toLeftRight;
        public GameObject toRight;
        public GameObject toRightLeft;

        void Start()
        {
            scaleTween = GetComponent<TweenScale>();
            alphaTween = GetComponent<TweenAlpha>();

            Evaluation.ASSERT(toLeft);
            Evaluation.ASSERT(toLeftRight);
            Evaluation.ASSERT(toRight);
            Evaluation.ASSERT(toRightLeft);

            Hide();
        }

        public void Show(Define.DriftDirection dir)
        {
            // Any other direction, such as None, leaves the current markers unchanged.
            switch (dir)
            {
                case Define.DriftDirection.Left: Show(toLeft); break;
                case Define.DriftDirection.Right: Show(toRight); break;
                case Define.DriftDirection.LeftRight: Show(toLeftRight); break;
                case Define.DriftDirection.RightLeft: Show(toRightLeft); break;
            }
        }

        public void Hide()
        {
            toRight.SetActive(false);
            toLeft.SetActive(false);
            toRightLeft.SetActive(false);
            toLeftRight.SetActive(false);
        }

        void Show(GameObject target)
        {
            Hide();

            target.SetActive(true);            

            alphaTween.ResetToBeginning();
            alphaTween.PlayForward();

            scaleTween.ResetToBeginning();
            scaleTween.PlayForward();
        }
    }
}
