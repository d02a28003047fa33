/*
 * A drag-and-drop item built on NGUI's UIDragDropItem that shows an IContent through a sprite and
 * an optional texture icon. Init sends the widget back, at the origin, to the parent it had on
 * first Init, and finds the enclosing UIGrid. Drag start and end only reposition that grid. A
 * release either snaps the widget back home or reparents it onto the nearest DragContainerBase.
 * Open stores the content and fills the sprite from the item's flyweight icon.
 */
using UnityEngine;
using System;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	/// <summary>
	/// Attaching this script to a widget will make it possible to drag and drop widgets between containers.
	/// You drag and drop it to a widget container to change its parent. For example, this script is attached to each
	/// inventory item, and you drop it to an equipment widget to move it to it be equipped.
	/// </summary>

	public class DragWidget : UIDragDropItem {

		protected IContent iContent = null;
		protected UISprite image;

        private UITexture icon;
        private IconMask iconColor;

		public IContent IContent { get { return this.iContent; } }
		public UISprite Image { get { return this.image; } }
		public Transform Trans { get { return this.mTrans; } }
        public UIDragScrollView dragScroll { get { return this.mDragScrollView; } }
		public UIGrid Grid {
			get { return this.mGrid; }
			set { this.mGrid = value; }
		}
		public Comparison<Transform> SortFunc { get; set; }

		protected virtual void Awake()
        {
            this.image = GetComponent<UISprite>();
            this.icon  = GetComponent<UITexture>();
            this.iconColor = GetComponent<IconMask>();
            this.Init();
        }

        protected virtual void OnDestroy()
        {
            this.iContent = null;
            this.image = null;
        }

        /// <summary>
        /// Awake calls this first, so mTrans and mParent are captured from the widget's placement
        /// at that moment and reused on every later call.
        /// </summary>
        public virtual void Init()
        {
            this.iContent = null;
            if(null != this.image)
            {
                this.image.spriteName = string.Empty;
                this.image.enabled = false;
            }

            if(null != this.icon)
            {
                this.icon.enabled = false;
            }

			if(null == this.mTrans) {
				this.mTrans = base.transform;
				this.mParent = this.mTrans.parent;
			}

			this.mTrans.parent = this.mParent;
			this.mTrans.localPosition = Vector3.zero;

			// The grid is looked up once from the home parent and then kept, unless it is replaced
			// through Grid.
			if(null == this.mGrid) {
				this.mGrid = NGUITools.FindInParents<UIGrid> (this.mParent);
			}
        }

		/// <summary>
		/// Neither this override nor OnDragDropEnd calls the base, so starting or ending a drag
		/// only triggers a grid reposition here.
		/// </summary>
		protected override void OnDragDropStart()
		{
			Reposition();
		}

		protected override void OnDragDropEnd()
		{
			Reposition();
		}

		protected override void OnDragDropMove(Vector3 delta)
		{
			base.OnDragDropMove(delta);
		}

		/// <summary>
		/// A release on no surface, or on one with no DragContainerBase above it, returns the
		/// widget to its home parent at the origin.
		/// </summary>
		protected override void OnDragDropRelease (GameObject surface) {
			DragContainerBase container = surface ? NGUITools.FindInParents<DragContainerBase>(surface) : null;

			if(null == container)
			{
				this.mTrans.parent = this.mParent;
				this.mTrans.localPosition = Vector3.zero;
			}
			else
			{
				OnContainer(container);
			}
		}

		/// <summary>
		/// Keeps the drop position in x and y but flattens z to the container's plane.
		/// </summary>
		protected virtual void OnContainer(DragContainerBase container){
			this.mTrans.parent = container.transform;
			
			Vector3 pos = this.mTrans.localPosition;
			pos.z = 0;
			this.mTrans.localPosition = pos;
		}

        public virtual void Open(IContent _iContent)
        {
            this.iContent = _iContent;
            // The texture icon is updated before the sprite's null check, so this step still runs
            // on widgets without a UISprite.
            SetIcon ();

            RALNEZO.Content.Flyweight.Item item = RALNEZO.Content.Instance.Item.GetFlyweight(this.iContent);
            if(null == this.image) return;

            if(null != item)
            {
                this.image.spriteName = item.IconImage;
                this.image.enabled = true;
            }
            else
            {
                this.image.enabled = false;
            }
        }

        private void SetIcon ()
        {
            if (null == this.icon)
            {
                return;
            }

            RALNEZO.Content.Instance.Item item = this.iContent as RALNEZO.Content.Instance.Item;
            this.icon.enabled = true;
            // Tints the icon from the instance item's stock option value.
            this.iconColor.SetIcon (item.stock.optionVal);
        }

		public virtual void Reposition()
		{
			if(null != mGrid)
			{
                // Applies SortFunc to the grid before forcing an immediate reposition.
                this.mGrid.sortFun = this.SortFunc;
				this.mGrid.repositionNow = true;
                this.mGrid.Reposition();
			}
		}

		public virtual void ResetToPosition()
		{
			this.mTrans.parent = this.mParent;
			this.mTrans.localPosition = Vector3.zero;
		}

        /// <summary>
        /// Clones this widget's GameObject with Unity's Instantiate and returns the copy's
        /// DragWidget.
        /// </summary>
        public virtual DragWidget Copy()
        {
            DragWidget newDragObj = Instantiate(this) as DragWidget;

			return newDragObj;
        }
	}
}
