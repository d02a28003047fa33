/*
 * Shows a hit popup whenever the player's attack changes a hitpoint value. It uses the critical
 * widget while the boost is active and the normal widget otherwise. It replays every tween on this
 * object and hides itself once the expected number of finish callbacks has arrived.
 */
using UnityEngine;

namespace RALNEZO
{
public class AttackResult : MonoBehaviour, EventManager.IHandler
{
	public GameObject normalHitWidget;
	public GameObject criticalHitWidget;

	UITweener[] tweens;
	int activatedTweens;

	// Use this for initialization
	void Start ()
	{
		tweens = GetComponents<UITweener>();
		Evaluation.ASSERT(tweens);
		Evaluation.ASSERT(normalHitWidget);
		Evaluation.ASSERT(criticalHitWidget);

		HUVHitpointChanged.Register(this);
		// Starts hidden after registering, so it becomes visible only when a matching event
		// arrives.
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		HUVHitpointChanged.Unregister(this);
	}

	#region EventManager.IHandler
	public void OnEvent(IEvent iEvent)
	{
		if(iEvent is HUVHitpointChanged)
		{
			var ev = iEvent as HUVHitpointChanged;
			// Hitpoint changes not caused by the player show no popup.
			if(!ev.happenByPlayer)	return;

			if(ev.isInBooster)
			{
				criticalHitWidget.SetActive(true);
				normalHitWidget.SetActive(false);
			}
			else
			{
				criticalHitWidget.SetActive(false);
				normalHitWidget.SetActive(true);
			}

			gameObject.SetActive(true);
			activatedTweens = tweens.Length;
			foreach(var tween in tweens)
			{
				// Only Once-style tweens are counted. With three tweens where one loops, the count
				// is 2, and the popup hides after two finish callbacks.
				if(UITweener.Style.Once != tween.style)	--activatedTweens;
				// Clearing first keeps a replay from stacking a second callback on the same tween.
				tween.onFinished.Clear();
				tween.onFinished.Add(new EventDelegate(OnTweenFinished));
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}
	}
	#endregion

	public void OnTweenFinished()
	{
		activatedTweens--;
		// The check uses <= 0, so callbacks arriving after the count hits zero still hide the
		// object.
		if(0 >= activatedTweens)
			gameObject.SetActive(false);
	}
}
}
