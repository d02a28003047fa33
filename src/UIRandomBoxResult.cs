/*
 * Shows a banner for the ability the player has just triggered: skid rush, magnetic, shield, or
 * one of three booster-charge levels. Each PlayerAbilityExecuted hides all six banners, shows the
 * matching one and adds a TweenPlayAll to this object that resets to the beginning. Skid rush also
 * plays a voice effect, and a charge above 90 percent plays a GoGoGo effect; both are created
 * unmanaged at the player's FX holder and are not kept.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
public class UIRandomBoxResult : MonoBehaviour, EventManager.IHandler
{
	public GameObject booster30;
	public GameObject booster50;
	public GameObject booster100;
	public GameObject magnetic;
	public GameObject shield;
	public GameObject skidrush;
	
	void Awake()
	{
		PlayerAbilityExecuted.Register(this);
	}
	
	void Start()
	{
		Evaluation.ASSERT(booster30);
		Evaluation.ASSERT(booster50);
		Evaluation.ASSERT(booster100);
		Evaluation.ASSERT(magnetic);
		Evaluation.ASSERT(shield);
		Evaluation.ASSERT(skidrush);
		
		DisableAllChild();
	}
	
	void OnDestroy()
	{
		PlayerAbilityExecuted.Unregister(this);
	}
	
    public void OnEvent(IEvent iEvent)
    {
		if(iEvent as PlayerAbilityExecuted != null)
		{
			PlayerAbilityExecuted pae = iEvent as PlayerAbilityExecuted;
			switch(pae.ability.type)
			{
			case Ability.Type.SkidRush: // skidrush
				Play(skidrush);
				PlaySkidrushVoice();
				break;
				
			case Ability.Type.Magnetic: // magnetic
				Play(magnetic);
				break;
				
			case Ability.Type.Shield: // shield
				Play(shield);
				break;
				
			case Ability.Type.BoosterCharge: // boostercharge
				Ability.BoosterCharge charge = pae.ability as Ability.BoosterCharge;
				
				// dont accept it when passive.
				if(charge.passive)
				{
					// A passive charge shows no banner and no effect, and this return leaves
					// OnEvent entirely.
					return;
				}
				
				// The bounds are exclusive: a charge above 90 shows booster100, above 40 up to 90
				// shows booster50, and 40 or less shows booster30.
				if(90 < charge.chargePercent)
				{
					Play(booster100);
					PlayGoGoGo();
				}
				else if(40 < charge.chargePercent)
				{
					Play(booster50);
				}
				else
				{
					Play(booster30);
				}
				break;
			}
		}
    }
	
	private void Play(GameObject target)
	{
		DisableAllChild();
		
		target.SetActive(true);
		// The TweenPlayAll goes on this root object, not on the target, unlike in UIHUVEvent.
		TweenPlayAll all = gameObject.AddComponent<TweenPlayAll>();
		all.resetToBegin = true;
	}
	
	private void DisableAllChild()
	{
		booster30.SetActive(false);
		booster50.SetActive(false);
		booster100.SetActive(false);
		magnetic.SetActive(false);
		shield.SetActive(false);
		skidrush.SetActive(false);
	}
	
	private void PlayGoGoGo()
	{
		Effect eft = FXManager.Inst.Create(Define.EffectType.GOGOGO);
		
		EffectInput input = new EffectInput();
		input.Init();
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		// The effect is unmanaged and its reference isn't stored, so nothing here stops or
		// releases it.
		input.managed = false;
		input.followOwner = true;
		input.pos = transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);
		
		eft.Open(input);
		eft.Play();
	}
	
	private void PlaySkidrushVoice()
	{
		Effect eft = FXManager.Inst.Create(Define.EffectType.VOICE_SKIDRUSH);
		
		EffectInput input = new EffectInput();
		input.Init();		
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = false;
		input.followOwner = true;
		input.pos = transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);
		
		eft.Open(input);
		eft.Play();
	}
}
}
