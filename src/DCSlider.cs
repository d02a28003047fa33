/*
 * Shows a stat as NGUI bars: a base slider filled to value over maxValue, clamped to 0..1, and an
 * overlay slider for a bonus or penalty drawn on top of it. The title overloads set lblTitle and
 * then delegate. The two plain overloads hide the overlay. The additive overloads show the
 * overlay, colour it and label the change. Labels are written only while their GameObject is
 * active, so a hidden label keeps its old text.
 */
using UnityEngine;

namespace RALNEZO
{
	public class DCSlider : MonoBehaviour
	{
		//public variables		
		public UILabel lblTitle;
		public UILabel lblBase;
		public UILabel lblPlus;
		public UISlider sldBase;
		public UISlider sldPlus;
		public UIWidget texPlus;
		public Color positiveColor;
		public Color negativeColor;

		#region unity
		public void Start() 
		{
			Evaluation.ASSERT(lblTitle, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
			Evaluation.ASSERT(lblBase, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
			Evaluation.ASSERT(sldBase, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
			Evaluation.ASSERT(lblPlus, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
			Evaluation.ASSERT(sldPlus, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
			Evaluation.ASSERT(texPlus, "Path : " + this.transform.parent.name + " - " + this.gameObject.name);
		}
		#endregion

		public void Set(string title, int value, int maxValue)
		{
			lblTitle.text = title;
			Set(value, maxValue);
		}

		public void Set(int value, int maxValue)
		{
			sldBase.value = Mathf.Clamp01((float)value / (float)maxValue);
			if(lblBase.gameObject.activeSelf)
				lblBase.text = string.Format("{0}", value);

			sldPlus.gameObject.SetActive(false);
		}

		public void Set(int value, int maxValue, bool showMaxValue)
		{
			sldBase.value = Mathf.Clamp01((float)value / (float)maxValue);
			if(lblBase.gameObject.activeSelf)
			{
				if(showMaxValue)
				{
					lblBase.text = string.Format("{0} / {1}", value, maxValue);
				}
				else
				{
					lblBase.text = string.Format("{0}", value);
				}
			}
			sldPlus.gameObject.SetActive(false);
		}

		/// <summary>
		/// With a negative change the base shrinks to the lower value and the overlay reaches the
		/// original one, so the overlay band spans the changed range. For example, value 30,
		/// addictiveValue -10, maxValue 100 gives base 0.2 and overlay 0.3 in negativeColor, with
		/// labels 30 and -10. With +10 instead it gives 0.3 and 0.4 in positiveColor, with labels
		/// 30 and +10.
		/// </summary>
		public void Set(int value, int addictiveValue, int maxValue)
		{
			int PointA = 0;
			int PointB = 0;
			Color color = Color.white;

			if (0 <= addictiveValue) {
				PointA = value;
				PointB = value + addictiveValue;
				color = positiveColor;
			} else {
				PointA = value + addictiveValue;
				PointB = value;
				color = negativeColor;
			}

			// set value of base
			sldBase.value = Mathf.Clamp01 ((float)PointA / (float)maxValue);
			if (lblBase.gameObject.activeSelf) {
				lblBase.text = string.Format ("{0}", value);
			}
			
			sldPlus.gameObject.SetActive(true);
			sldPlus.value = Mathf.Clamp01 ((float)PointB / (float)maxValue);
			// The overlay slider's own widget, texPlus and lblPlus all take the same colour.
			UIWidget widget = sldPlus.gameObject.GetComponent<UIWidget>();
			widget.color = color;
			texPlus.color = color;
			if (lblPlus.gameObject.activeSelf)
			{
				if(0 <= addictiveValue)
				{
					lblPlus.text = string.Format ("+{0}", addictiveValue);
				}
				else
				{
					lblPlus.text = string.Format("{0}", addictiveValue);
				}
				lblPlus.color = color;
			}
		}

		public void Set(string title, int value, int addictiveValue, int maxValue)
		{
			lblTitle.text = title;
			Set (value, addictiveValue, maxValue);
		}
	}
}
