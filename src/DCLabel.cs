/*
 * Maps the current NGUI slider value, which runs from 0 to 1, linearly onto min..max and writes it
 * to the sibling label, either as an integer or with two decimals.
 */
using UnityEngine;
using RALNEZO;


namespace RALNEZO {
public class DCLabel : MonoBehaviour {
	public float min;
	public float max;

	private UILabel label;

	private void Awake () {
		label = this.GetComponent<UILabel> ();
	}

	public void SetIntFromSlider() {
		float slideValue = UIProgressBar.current.value;
		float value = Mathf.Lerp(min, max, slideValue);
		
		// The int cast truncates, so with min 0, max 10 and slider 0.57 the label shows 5.
		label.text = string.Format("{0}",(int)value);
	}

	public void SetFloatFromSlider() {
		float slideValue = UIProgressBar.current.value;
		float value = Mathf.Lerp(min, max, slideValue);
		
		label.text = string.Format("{0:F2}",value);
	}
}
}
