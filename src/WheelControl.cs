/*
 * Turns left and right wheel button presses, sent by WheelInfo, into SteeringWheel commands on
 * each physics step, and hides this object while the game is paused. Each press stores its time
 * and each release resets it to -1. While any button is held, the command is sent again on every
 * FixedUpdate.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
[Obsolete("Deprecated. use instead DriveInput")]
public class WheelControl : MonoBehaviour, EventManager.IHandler
{
	private float rightPressed = -1.0f;
	private float leftPressed = -1.0f;
	private bool dirty = true;
	
	void Awake()
	{
		PauseGame.Register(this);
	}
	
	void OnDestroy()
	{
		PauseGame.Unregister(this);
	}
    
    public void OnEvent(IEvent iEvent)
    {
        Type event_type = iEvent.GetType();

		if(typeof(PauseGame) == event_type)
		{
			PauseGame pg = iEvent as PauseGame;
            if(pg.pauseType == Define.PauseAction.Open)
			{
				gameObject.SetActive(false);
			}
			else if(pg.pauseType == Define.PauseAction.Close) 
			{
				gameObject.SetActive(true);
            }
        }
    }
	
	// update flag
	public void LeftWheel(bool press)
	{
		if(press)
		{
			leftPressed = Time.time;
		}
		else
		{
			leftPressed = -1.0f;
		}
		
		dirty = true;
	}
	
	public void RightWheel(bool press)
	{
		if(press)
		{
			rightPressed = Time.time;
		}
		else
		{
			rightPressed = -1.0f;
		}
		
		dirty = true;
	}
	
	private void FixedUpdate()
	{
		if(false == dirty) return;
		
		// steering
		SteeringWheel steer = SteeringWheel.Instance();
		
		if(rightPressed < 0.0f && leftPressed < 0.0f)
		{
			steer.input = Define.UserInput.Straight;
			// dirty is cleared only here, so Straight is sent once after both buttons are
			// released.
			dirty = false;
		}
		else if(leftPressed < rightPressed)
		{
			// The later press wins: left held since 2.0 and right since 3.0 gives RightTurn, right
			// alone also gives RightTurn, and equal times give LeftTurn.
			steer.input = Define.UserInput.RightTurn;
		}
		else
		{
			steer.input = Define.UserInput.LeftTurn;
		}
		
		steer.Execute();
	}
}
}
