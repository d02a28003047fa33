using UnityEngine;

namespace RALNEZO
{
public class UIDriveWheel : MonoBehaviour
{
	// use only press left, right.
	// we need a button state.
	// begin press - hold - end.
	// begin + swipe - swipe - end.
	public bool ProcessInput(UIDriveInput.TouchInfo input)
	{
		// Nothing is steered on the first frame of a touch, leaving it to drift; the next frame
		// decides the side.
		if(input.state == UIDriveInput.TouchInfo.State.Begining)
		{
			return false; // not now.
		}
		
		Define.UserInput ui = Define.UserInput.None;
		if(input.state == UIDriveInput.TouchInfo.State.None)
		{
			return false;
		}
		
		else if(input.state == UIDriveInput.TouchInfo.State.Ending)
		{
			// Releasing on either side recentres the wheel.
			ui = Define.UserInput.Straight;
		}
		else
		{
			switch(input.curSide)
			{
			case UIDriveInput.TouchInfo.Side.Left:
				ui = Define.UserInput.LeftTurn;
				break;
				
			case UIDriveInput.TouchInfo.Side.Right:
				ui = Define.UserInput.RightTurn;
				break;
			}
		}
		
		// Side None still claims the input by returning true, without steering.
		if(ui == Define.UserInput.None)
		{
			return true;
		}
		
		SteeringWheel steer = SteeringWheel.Instance();
		steer.input = ui;
		steer.Execute();
			
		return true;
	}

}
}
