/*
 * A drop-target slot that holds one DragWidget and an optional selection sprite. Init returns the
 * widget to its empty home state and clears selection. Open puts new content into the widget,
 * repositions its grid and hands back whatever content it displaced.
 */
using UnityEngine;
using RALNEZO.Content;

namespace RALNEZO
{
	public class DragContainer : DragContainerBase {
		public DragWidget	draggableWidget;
        public UISprite selected = null;

		public bool IsSelect {
			get
			{
				if(null == this.selected) return false;
				return this.selected.enabled;
			}

			set
			{
				if(null != this.selected) this.selected.enabled = value;
			}
		}

		protected virtual void Awake()
		{
			Evaluation.ASSERT (this.draggableWidget);
			this.IsSelect = false;
		}

        protected virtual void OnDestroy()
        {
            this.draggableWidget = null;
			this.selected = null;
        }

		public virtual void Init()
		{
			this.draggableWidget .Init ();
			
			this.IsSelect = false;
		}

		public virtual void Init(IContent content)
		{
			this.Init();
			Open(content);
		}

		/// <summary>
		/// Returns the previous content, or null when the widget was empty, so a caller can swap
		/// items: opening B over A returns A.
		/// </summary>
		public virtual IContent Open(IContent content)
		{
            if(this.draggableWidget.IContent == null)
            {
                this.draggableWidget.Open(content);
                this.draggableWidget.Reposition();
                return null;
            }
            else
            {
                IContent iOld = this.draggableWidget.IContent;
                this.draggableWidget.Open(content);
                this.draggableWidget.Reposition();
				
				return iOld;
            }
		}

		public virtual void SetActive (bool active) {
			this.gameObject.SetActive(active);
		}
	}
}
