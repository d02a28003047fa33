/*
 * Drives the HUV warning and chase-result banners and the warning effect from game events.
 * HUVApproaching shows huvWarning for the configured approaching time and restarts the warning
 * effect, while HUVDestroyed and HUVEscaped show the success or failure banner. NPCVehicleSpawned,
 * GameOver and a PauseGame that pauses all stop the effect without releasing it. Showing any
 * banner first hides all four, and the added TweenPlayAll hides them again through
 * OnTweenFinished.
 */
using UnityEngine;
using RALNEZO; 

namespace RALNEZO
{
public class UIHUVEvent : MonoBehaviour, EventManager.IHandler
{
	public GameObject huvWarning;
	public GameObject bossWarning;
	public GameObject chaseFailed;
	public GameObject chaseSuccess;
	/// <summary>
	/// The current warning effect; it stays held after StopSound and is released only when
	/// PlaySound replaces it or when this object is destroyed.
	/// </summary>
	private Effect eft = null;
	
	void Awake()
	{
		HUVApproaching.Register(this);
		HUVDestroyed.Register(this);
		HUVEscaped.Register(this);
		NPCVehicleSpawned.Register(this);
		GameOver.Register(this);
		PauseGame.Register(this);
	}
	
	void Start ()
	{
		Evaluation.ASSERT(huvWarning);
		Evaluation.ASSERT(bossWarning);
		Evaluation.ASSERT(chaseFailed);
		Evaluation.ASSERT(chaseSuccess);		
		
		DisableAll();
	}
	
	void OnDestroy()
	{
		if(null != eft)
		{
			eft.Stop();
			// FXManager may already be gone during teardown, so the release is skipped then,
			// though the effect is still stopped.
			if(null != FXManager.Inst)
			{
				FXManager.Inst.Release(eft);
			}
			eft = null;
		}
		
		HUVApproaching.Unregister(this);
		HUVDestroyed.Unregister(this);
		HUVEscaped.Unregister(this);
		NPCVehicleSpawned.Unregister(this);
		PauseGame.Unregister(this);
		GameOver.Unregister(this); // just for sound.
	}
	
	public void OnEvent(IEvent iEvent)
	{
		if(iEvent as HUVApproaching != null)
		{
			PlayRepeat(huvWarning, Pref.Inst.huv.approachingTime);
			// Each approach stops and releases the previous effect, then creates a new one.
			PlaySound();
		}
		else if(iEvent as NPCVehicleSpawned != null)
		{
			StopSound();
		}
		else if(iEvent as HUVDestroyed != null)
		{
			PlayOnce(chaseSuccess);
		}
		else if(iEvent as HUVEscaped != null)
		{
			PlayOnce(chaseFailed);
		}
		else if(iEvent as PauseGame != null)
		{
			PauseGame p = iEvent as PauseGame;
			if(p.pause) StopSound();
		}
		else if(iEvent as GameOver != null)
		{
			StopSound();
		}
	}
	
	/// <summary>
	/// The added TweenPlayAll is set to reset to the beginning, run for the given duration and then
	/// call OnTweenFinished, which hides every banner.
	/// </summary>
	private void PlayRepeat(GameObject target, float duration)
	{
		DisableAll();
		target.SetActive(true);
		
		TweenPlayAll duration_limit = target.AddComponent<TweenPlayAll>();
		duration_limit.onFinished = OnTweenFinished;
		duration_limit.resetToBegin = true;
		duration_limit.playDuration = duration;
	}
	
	private void PlayOnce(GameObject target)
	{
		DisableAll();
		target.SetActive(true);

		TweenPlayAll tween = target.AddComponent<TweenPlayAll>();
		tween.onFinished = OnTweenFinished;
		tween.resetToBegin = true;
		// A playDuration of zero is the only setting that differs from PlayRepeat; the banner is
		// still hidden through OnTweenFinished.
		tween.playDuration = 0.0f;
	}
	
	private void DisableAll()
	{
		huvWarning.SetActive(false);
		bossWarning.SetActive(false);
		chaseFailed.SetActive(false);
		chaseSuccess.SetActive(false);
	}
	
	public void OnTweenFinished()
	{
		DisableAll();
	}
	
	private void PlaySound()
	{
		if(null != eft)
		{
			eft.Stop();
			FXManager.Inst.Release(eft);
			eft = null;
		}
		eft = FXManager.Inst.Create(Define.EffectType.HUV_WARNING);
		
		EffectInput input = new EffectInput();
		input.Init();
		// The effect sits at a coordinate relative to the player's FX holder and follows it, and
		// it is managed, unlike the one-shot effects in UIRandomBoxResult.
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = true;
		input.followOwner = true;
		input.pos = transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);
		
		eft.Open(input);
		eft.Play();
	}
	
	private void StopSound()
	{
		if(null != eft)
		{
			eft.Stop();
		}
	}
}
}
