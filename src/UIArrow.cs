/*
 * Points an arrow at a UI widget. Set reparents this object to the widget and places the arrow
 * texture beside it, on the right or mirrored on the left; Reset moves it back under a parent and
 * hides the texture.
 */
using UnityEngine;

namespace RALNEZO
{
	using Content.Flyweight;

    public class UIArrow : MonoBehaviour
    {
		#region Field
		public UITexture arrowPoint;

        private UIWidget holder;
        private Transform trans;
        #endregion

        #region Function Unity
        private void Awake()
        {
            holder = GetComponent<UIWidget>();
            Evaluation.ASSERT(holder);
            Evaluation.ASSERT(arrowPoint);

            arrowPoint.gameObject.SetActive(false);

            trans = this.transform;
        }   // end method

        private void OnDestroy()
        {
            arrowPoint = null;
            holder = null;
        }
        #endregion

        #region Function Inside Class

        public void Set(UIWidget widget, bool isRight)
        {
            if (null == widget) return;

            Transform target = widget.transform;

            // Widths are integers, so each half rounds down: e.g. a 200-wide widget and a 40-wide
            // arrow give 100 + 20 = 120, placed at x = 120 on the right or -120 on the left.
            float posX = widget.width / 2 + arrowPoint.width / 2;
            Vector3 pos = Vector3.zero;
            arrowPoint.gameObject.SetActive(true);

            if (isRight)
            {
                pos.x = posX;
                arrowPoint.uvRect = new Rect(0, 0, 1, 1);
            }
            else
            {
                pos.x -= posX;
                // A uv rect starting at u = 1 with width -1 mirrors the texture horizontally, so
                // the arrow points the other way.
                arrowPoint.uvRect = new Rect(1, 0, -1, 1);
            }   // end if~else

            trans.parent = target;
            trans.localPosition = pos;
            trans.localScale = Vector3.one;
        }   // end method

        public void Reset()
        {
            // Returns the arrow to the tutorial manager's holder; TutorialManager.Inst must be
            // live.
            Reset(TutorialManager.Inst.Holder);
        }   // end method

        public void Reset(Transform parent)
        {
            trans.parent = parent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            arrowPoint.gameObject.SetActive(false);
        }   // end method
        #endregion

    }   // end class
}   // end namespace
