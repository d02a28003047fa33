/*
 * A banner that repeats. It moves the same way as the base class, but when it scrolls out,
 * OnDisppear hands it to BannerControl.Suspend instead of destroying its label. The same label
 * then re-enters the queue after repeatSec seconds.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ContinousBanner : Banner
	{
		public float repeatSec;
		public float awakeAt;
		public override bool Move(BannerControl control, float speed, float clippingWidth)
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

		public override void OnDisppear(BannerControl control)
		{
			control.Suspend(this);
			this.isVisible = false;
		}
	}
}
