/*
 * Moves one pooled UI widget toward a target transform once, then hands it back to its manager.
 * PlayOnce sets up a TweenTransformIgnoreScale from the fields the manager copies in. It then adds
 * a TweenPlayAll whose finish callback returns the widget to the manager when destroyOnFinish is
 * set. The other overloads first place the widget at a world position, set its label text, or
 * both.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class MovingWidget : MonoBehaviour
    {
        public float duration = 1;
        public AnimationCurve curve;

        public Transform target;
        public MovingWidgetManager manager;
        public bool destroyOnFinish = true;

        public UILabel label;

        void Start()
        {
            
        }

        /// <summary>
        /// target and manager must already be set, which MovingWidgetManager.Create does for the
        /// widgets it spawns.
        /// </summary>
        public void PlayOnce()
        {            
            Evaluation.ASSERT(target);
            Evaluation.ASSERT(manager);

            gameObject.SetActive(true);

            var tween = gameObject.GetComponent<TweenTransformIgnoreScale>();
            if (null == tween)
                tween = gameObject.AddComponent<TweenTransformIgnoreScale>();

            tween.ignoreTimeScale = false;
            tween.to = target;
            tween.duration = duration;
            tween.animationCurve = curve;

            // NOTE : 트윈들 처리
            var tweenCtr = gameObject.AddComponent< TweenPlayAll >();
            tweenCtr.onFinished = OnAllTweenFinished;
            tweenCtr.resetToBegin = true;
        }

        public void PlayOnce(string text)
        {
            PlayOnce();
            SetText(text);
        }

        public void PlayOnce(Vector3 startingWorldPos)
        {
            transform.SetWorld2UIPos(startingWorldPos);
            PlayOnce();
        }

        public void PlayOnce(Vector3 startingWorldPos, string text)
        {
            PlayOnce(startingWorldPos);
            SetText(text);
        }

        public void OnAllTweenFinished()
        {
            if (destroyOnFinish)
                manager.Release(this);
        }

        /// <summary>
        /// The label is looked up lazily, first on this object and then on its children, and the
        /// result is cached. If no label is found, the text is dropped.
        /// </summary>
        void SetText(string text)
        {
            if (null == label)
            {
                label = gameObject.GetComponent<UILabel>();
                if (null == label)
                    label = gameObject.GetComponentInChildren<UILabel>();
            }

            if (null != label)
                label.text = text;
        }
    }
}
