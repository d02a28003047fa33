using UnityEngine;

namespace RALNEZO
{
/// <summary>
/// drive control.
/// can be compatible with the old wheel input.
/// </summary>
public class UIDriveInput : MonoBehaviour
{
	/// <summary>
	/// Snapshot of the one watched touch (or the mouse) handed to the drift and wheel handlers each
	/// frame.
	/// </summary>
	public struct TouchInfo
	{
		public enum State
		{
			None,
			Begining,
			Stationary,
			Swiped,
			Ending
		}
		
		public enum Side
		{
			None,
			Right,
			Left,
		}
		
		public State state;
		public Side startSide;
		public Side curSide;
		public bool isMouse;
		public Touch touch;
	}
	
	/// <summary>
	/// Finger id of the touch being followed; reset to 0 whenever no touch is on this control.
	/// </summary>
	private int watchingFinger = 0; // required for multi-touch.
	private UIDriveDrift driftInput;
	private UIDriveWheel wheelInput;
	private TouchInfo touchInfo = new TouchInfo();
	/// <summary>
	/// Threshold in screen-fractions per second; a drag of 1% of the screen in a 1/60 s frame is
	/// 0.6, above it.
	/// </summary>
	private static float swipeThreshold = 0.1f; // this sensitivity sux.
	
	private void Start()
	{
		driftInput = gameObject.GetComponent<UIDriveDrift>();
		wheelInput = gameObject.GetComponent<UIDriveWheel>();
		
		Evaluation.ASSERT(null != driftInput);
		Evaluation.ASSERT(null != wheelInput);
	}
	
	private void Update()
	{
		UpdateTouch();
		// Runs every frame, even with state None, so handlers see the release and the idle frames
		// too.
		Notify(); // it needs to be an event as soon as savecar's finger state changes.
	}
	
	private void Notify()
	{
		// harsh policy.
		// the UIDriveDrift, UIDriveWheel objects are not depending on
		// each other.
		// opposite way. in case of returning true, stop processing input.
		if(driftInput.ProcessInput(touchInfo) == false)
		{
			wheelInput.ProcessInput(touchInfo);
		}
	}
	
	/// <summary>
	/// Mouse path for editor play; a press is reported straight as Swiped, skipping Begining and
	/// Stationary.
	/// </summary>
	private void ProcessKeyboard()
	{
		bool isPicked = IsPicked(Input.mousePosition);
		
		// mouse left button downed.
		if(isPicked && Input.GetMouseButtonDown(0))
		{
			touchInfo.isMouse = true;
			touchInfo.state = TouchInfo.State.Swiped;
			touchInfo.curSide = GetSide(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			touchInfo.startSide = touchInfo.curSide;
		}
		// mouse left button upped.
		else if(isPicked && Input.GetMouseButtonUp(0))
		{
			touchInfo.isMouse = true;
			touchInfo.state = TouchInfo.State.Ending;
			touchInfo.curSide = GetSide(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
		}
		else
		{
			touchInfo.isMouse = true;
			touchInfo.state = TouchInfo.State.None;
			watchingFinger = 0;
		}
	}

	private void UpdateTouch()
	{
		// this can be a wheel input while the driftinput is also watching.
		if(Input.touchCount == 0)
		{
			touchInfo.state = TouchInfo.State.None;
			watchingFinger = 0;
			return;
		}
		
		Touch touch = GetLastTouch();
		// A touch outside this object's collider leaves touchInfo as it was last frame.
		if(false == IsPicked(touch.position)) return;
		
		touchInfo.touch = touch;
		touchInfo.isMouse = false;
		touchInfo.curSide = GetSide(touch.position);
		
		switch(touch.phase)
		{
		case TouchPhase.Began:
			touchInfo.state = TouchInfo.State.Begining;
			touchInfo.startSide = touchInfo.curSide;
			break;
			
		case TouchPhase.Stationary:
			// Once Swiped, a touch stays Swiped until it ends; stopping the finger does not
			// downgrade it.
			if(touchInfo.state != TouchInfo.State.Swiped)
			{
				touchInfo.state = TouchInfo.State.Stationary;
			}
			break;
			
		case TouchPhase.Moved:
			if(touchInfo.state != TouchInfo.State.Swiped)
			{
				// it can change its state even at the end of swipe.
				if(IsSwipe(touch.deltaPosition))
				{
					touchInfo.state = TouchInfo.State.Swiped;
				}
				else touchInfo.state = TouchInfo.State.Stationary;
			}
			break;
			
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			touchInfo.state = TouchInfo.State.Ending;
			break;
		}	
	}
	
	private TouchInfo.Side GetSide(Vector2 screenPos)
	{
		// Left half of the screen by x only; exactly 0.5 counts as Right.
		return NormalizeScreenPos(screenPos).x < 0.5f ? TouchInfo.Side.Left : TouchInfo.Side.Right;
	}

	private bool IsSwipe(Vector2 deltaPos)
	{
		// Guards the divide below; a paused frame with zero delta never counts as a swipe.
		if(0 == Time.deltaTime) return false;
		
		Vector2 normDeltapos = NormalizeScreenPos(deltaPos);
		float magnitude = normDeltapos.magnitude;
		float speed = magnitude / Time.deltaTime;
		return (swipeThreshold < speed);
	}

	/// <summary>
	/// Prefers the first finger that began this frame and switches watching to it; otherwise keeps
	/// the watched finger, falling back to index 0 if that finger is gone.
	/// </summary>
	private Touch GetLastTouch()
	{
		Evaluation.ASSERT(!(0 == Input.touchCount));
		
		int beganTouchIndex = -1; // the is no finger in began state.
		int watchingFingerIndex = 0;
		
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			// The break also stops the watched-finger search, which does not matter since the
			// began touch wins.
			if(touch.phase == TouchPhase.Began)
			{
				beganTouchIndex = i;
				break;
			}
			
			if(touch.fingerId == watchingFinger)
			{
				watchingFingerIndex = i;
			}
		}
		
		// if there was any new touch, we will use it.
		if(beganTouchIndex != -1)
		{
			Touch touch = Input.GetTouch(beganTouchIndex);
			watchingFinger = touch.fingerId;
			return touch;
		}
		
		// otherwise use the previously watched finger.
		Touch wt = Input.GetTouch(watchingFingerIndex);
		return wt;
	}
	
	private Vector2 NormalizeScreenPos(Vector2 screenPos)
	{
		// Gives 0..1 on each axis, so the same swipe speed means the same on any resolution.
		return new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
	}
	
	/// <summary>
	/// the target should be a collider to be dectected
	/// </summary>
	private bool IsPicked(Vector3 touchPos)
	{
		// Construct a ray from the current touch coordinates
		RaycastHit hit;
        if(false == UICamera.Raycast(touchPos, out hit))
		{
			return false;
		}
	
		if(hit.collider.gameObject != this.gameObject)
		{
			return false;
		}
		
		return true;	
	}
}
}
