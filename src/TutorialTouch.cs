/*
 * Shows a full-screen touch catcher on demand and forwards taps or swipes to callbacks that a
 * tutorial step supplies. Each ON call adds a callback, lifts the panel to depth 99 and shows the
 * object. The matching OFF call must pass the same delegate; it drops the depth to -5 and hides
 * the object. A missing touch object or callback is reported as TerminateTutorial with the step's
 * ID.
 */
using UnityEngine;

namespace RALNEZO
{
    public class TutorialTouch : MonoBehaviour
    {
		#region Field
		public GameObject   touch;

        private UIPanel panel;
        private System.Action onSwipe = null;

        /// <summary>
        /// Last delta from onDrag; Press reads it on release to tell a swipe from a tap.
        /// </summary>
        private Vector2  delta = Vector3.zero;
        #endregion

        #region Function Unity
        private void Awake()
        {
            panel = GetComponent<UIPanel>();
            Evaluation.ASSERT(panel);
            Evaluation.ASSERT(touch);

            // Hidden until a tutorial step calls SwipeON or TouchON.
            gameObject.SetActive(false);

            UIEventListener.Get(touch).onPress += Press;
            UIEventListener.Get(touch).onDrag += Drag;
        }   // end method

        private void OnDestroy()
        {
            if (null != this.touch)
            {
                UIEventListener.Get(touch).onPress -= Press;
                UIEventListener.Get(touch).onDrag -= Drag;
            }   // end if

            panel = null;
            touch = null;
        }   // end method
        #endregion

        #region Function Inside Class

        private void Press(GameObject go, bool state)
        {
            // Only the release counts: e.g. a drag of (3,4) gives sqrMagnitude 25 and fires
            // onSwipe, while (0,0) fires nothing.
            if (state)  return;

            float tester = delta.sqrMagnitude;
            if (0 < tester && null != onSwipe)
                onSwipe();
        }   // end method

        private void Drag(GameObject go, Vector2 _delta)
        {
            delta = _delta;
        }   // end method

        public void SwipeON(System.Action OnSwipe)
        {
            // Callbacks stack with +=, so calling SwipeON twice with one delegate takes two
            // SwipeOFF calls to remove it.
            onSwipe += OnSwipe;
            panel.depth = 99;
            gameObject.SetActive(true);
        }   // end method

        public void SwipeOFF(System.Action removeOnSwipe)
        {
            onSwipe -= removeOnSwipe;
            panel.depth = -5;
            gameObject.SetActive(false);
        }   // end method

        public void TouchON(UIEventListener.VoidDelegate func, string ID)
        {
            if (null == this.touch || null == func)
            {
                TerminateTutorial terminate = TerminateTutorial.Instance();
                terminate.ID = ID;
                terminate.exceptionPos = "TutorialTouch";
                terminate.Execute();
                return;
            }   // end if

            UIEventListener.Get(touch).onClick += func;
            panel.depth = 99;
            gameObject.SetActive(true);
        }   // end method

        public void TouchOFF(UIEventListener.VoidDelegate func, string ID)
        {
            if (null == this.touch || null == func)
            {
                TerminateTutorial terminate = TerminateTutorial.Instance();
                terminate.ID = ID;
                terminate.exceptionPos = "TutorialTouch";
                terminate.Execute();
                return;
            }   // end if

            UIEventListener.Get(touch).onClick -= func;
            panel.depth = -5;
            gameObject.SetActive(false);
        }   // end method
        #endregion

    }   // end class
}   // end namespace
