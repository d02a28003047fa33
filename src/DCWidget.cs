/*
 * Abstract base for UI slots that display an IContent, with an icon sprite and an optional
 * selection highlight. Selected reads and writes selectImage.enabled and reports false when there
 * is no highlight. IsEmpty is true while no content is held. Awake and OnDestroy run the _Awake
 * and _OnDestroy hooks for subclasses. Init clears content, selection and icon and renames the
 * GameObject "empty".
 */
using UnityEngine;
using RALNEZO.Content;

namespace RALNEZO
{
	public abstract class DCWidget : MonoBehaviour
	{
		protected IContent iContent = null;
		public IContent IContent { get { return iContent; } }

		public UISprite icon;
		public UISprite selectImage = null;

        public virtual bool Selected {
            get {
                if(null == selectImage) return false;
                return selectImage.enabled;
            }

            set {
				if(null != selectImage) selectImage.enabled = value;
            }
        }
        public virtual bool IsEmpty { get { return iContent == null ? true : false; } }

		private void Awake()
		{
			Evaluation.ASSERT (icon);
			Evaluation.ASSERT (selectImage);
			_Awake ();
		}

        private void OnDestroy()
        {
            this._OnDestroy();
            
            this.icon = null;
            this.selectImage = null;
        }

		public bool SetActive (bool active)
		{
			gameObject.SetActive(active);
			return gameObject.activeSelf;
		}

		public virtual void Init()
		{
			this.iContent = null;
			this.Selected = false;
            this.icon.spriteName = string.Empty;
            this.name = "empty";
		}

		public abstract void Open(IContent icontent);

		protected virtual void _Awake() {}
        protected virtual void _OnDestroy() {}
	}
}
