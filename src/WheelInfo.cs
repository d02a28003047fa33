/*
 * Forwards press and release on one wheel button to WheelControl, as LeftWheel when left is set
 * and otherwise as RightWheel.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
[Obsolete("Deprecated. use instead DriveInput")]
public class WheelInfo : MonoBehaviour
{
	public WheelControl control;
	public bool left;
	
	public void Start()
	{
		Evaluation.ASSERT(control);
	}
	
	public void OnPress(bool isPressed)
	{
		if(left)
		{
			control.LeftWheel(isPressed);
		}
		else
		{
			control.RightWheel(isPressed);
		}
	}	
}
}
