/*
 * Base class for the linked result boards. Each board plays its own animation, then calls
 * WaitAndPlayNextBoard to start a one-second timer. After the timer it hides itself and starts the
 * next board, or tells the panel the chain has finished. A screen click on a hidden board passes
 * down the chain; on an active board it forces its tweens to their end.
 */
using UnityEngine;
namespace RALNEZO
{
public class IResultBoard : MonoBehaviour
{
	/// <summary>
	/// The next board in the chain. It is set up by GameResultPanel.
	/// </summary>
	public IResultBoard next = null;
	public bool finished;
	int timerID;

	public virtual void Play()
	{
	}

	public virtual void OnClickScreen()
	{
		if(!gameObject.activeInHierarchy)
		{
			if(null != next)
				next.OnClickScreen();
			return;
		}

		// Finishes this board's running tweens at once, and their finish callbacks then advance
		// the chain.
		gameObject.AddComponent<RALNEZO.TweenForceEnd>();
	}

	public virtual bool IsPlayable()
	{
		return true;
	}

	protected void WaitAndPlayNextBoard()
	{
		finished = true;

		// A second call while the timer is pending does not register another timer.
		if(0 != timerID) return;
		timerID = Timer.Register(1.0f, PlayNextBoard, true);
	}

	protected void PlayNextBoard()
	{
		finished = true;

		Timer.Unregister(timerID);
		timerID = 0;

		// Looks ahead only to decide whether any later board is playable.
		var seeker = next;
		while(null != seeker)
		{
			if(!seeker.IsPlayable())
			{
				seeker = seeker.next;
				continue;
			}
			break;
		}

		if(null != seeker)
		{
			gameObject.SetActive(false);
			// The direct next board is played even when it is not playable itself. Each subclass's
			// Play then forwards through PlayNextBoard.
			next.Play();
		}
		else
			GameResultPanel.Inst.OnFinished();
	}
}
}
