/*
 * Holds one ticker label that BannerControl scrolls left each frame. floatPos keeps the unrounded
 * x so that small per-frame steps add up over time. Pos and Shift update floatPos and the
 * transform together.
 */
using UnityEngine;

namespace RALNEZO
{
	public class Banner
	{
		public UILabel label;
		public float floatPos;
		public bool isVisible;
		
		public float Pos
		{
			get
			{
				return this.label.transform.localPosition.x;
			}
			set
			{
				Vector3 pos = this.label.transform.localPosition;
				pos.x = value;
				this.label.transform.localPosition = pos;
				this.floatPos = value;
			}
		}
		
		public float Width
		{
			get
			{
				return this.label.width;
			}
		}

		/// <summary>
		/// Returns false once the label's x is more than its width past the left clip edge.
		/// Example: clippingWidth 800 and width 200 mark the banner visible once x &lt; 400 and
		/// finished once x &lt; -600.
		/// </summary>
		public virtual bool Move(BannerControl control, float speed, float clippingWidth)
		{
			this.floatPos = this.floatPos - speed * Time.deltaTime;

			Vector3 pos = this.label.transform.localPosition;
			pos.x = this.floatPos;

			this.label.transform.localPosition = pos;

			float hClippingWidth = clippingWidth * 0.5f;

			this.isVisible = pos.x < hClippingWidth;
			
			if (pos.x < -hClippingWidth - this.label.width)
			{
				return false;
			}

			return true;
		}

		public virtual void OnDisppear(BannerControl control)
		{
			Object.Destroy(this.label.gameObject);
			this.isVisible = false;
		}

		public void Shift(float shift)
		{
			Vector3 pos = this.label.transform.localPosition;
			pos.x += shift;

			this.label.transform.localPosition = pos;
			this.floatPos += shift;
		}
	}
}
