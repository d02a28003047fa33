/*
 * Pools MovingWidget instances cloned from a hidden source object. Create either reuses the most
 * recently released widget or instantiates a new child and copies the manager's duration, curve,
 * target and destroyOnFinish into it. In both cases it resets the local transform to the source's
 * and activates the widget. Release deactivates a widget and puts it back on the list. Subclasses
 * hook in through the _Awake, _Start and _OnDestroy overrides.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;

namespace RALNEZO
{
    public class MovingWidgetManager : MonoBehaviour
    {
        public float duration = 1;

        public GameObject source;
        public Transform target;
        public bool destroyOnFinish = true;
        public AnimationCurve curve;
        /// <summary>
        /// Released widgets, used as a stack with the newest at the end.
        /// </summary>
        LinkedList<MovingWidget> recycle = new LinkedList<MovingWidget>();

        virtual protected void _Awake() { }
        virtual protected void _Start() { }
        virtual protected void _OnDestroy() { }

        void Awake()
        {
            _Awake();

            // Makes sure every clone carries a MovingWidget. Deactivating the source keeps the
            // template itself off screen.
            if (null == source.GetComponent<MovingWidget>())
                source.AddComponent<MovingWidget>();

            source.SetActive(false);
        }

        void Start()
        {
            _Start();
        }

        void OnDestroy()
        {
            _OnDestroy();
        }

        protected MovingWidget Create()
        {
            MovingWidget widget = null;

            if (0 != recycle.Count)
            {
                widget = recycle.Last.Value;
                recycle.RemoveLast();
            }
            else
            {
                var spawned = Instantiate(source) as GameObject;
                spawned.SetParent(gameObject);
                
                widget = spawned.GetComponent<MovingWidget>();
                widget.target = target;
                widget.curve = curve;
                widget.duration = duration;
                widget.destroyOnFinish = destroyOnFinish;

                widget.target = target;
                widget.manager = this;                
            }

            var source_trs = source.transform;

            var widget_trs = widget.gameObject.transform;
            // A pooled widget was moved by its tween, so its position, scale and rotation are
            // restored from the source on every reuse.
            widget_trs.localPosition = source_trs.localPosition;
            widget_trs.localScale = source_trs.localScale;
            widget_trs.localRotation = source_trs.localRotation;

            widget.gameObject.SetActive(true);
            return widget;
        }


        public void Release(MovingWidget widget)
        {
            widget.gameObject.SetActive(false);
            recycle.AddLast(widget);
        }
    }
}
