/*
 * Shows one equipped usable item's icon and animates it each time the player uses that item. Open,
 * called by UIIngameUsableItemCon with the shared tween settings, destroys the icon unless the
 * item ID is in the player's usable items and in Item.POOL; otherwise it sets the sprite and
 * attaches the item's ability to the player's FX holder. On each PlayerAbilityExecuted for this
 * item, the icon rises, grows and returns while uses remain; when none remain it rises, grows,
 * fades out and destroys itself.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class UIIngameUsableItem : MonoBehaviour, EventManager.IHandler
{
	private Item itemFly = null;
	private UIIngameUsableItemCon.TweenParam tweenParam;
	
	public void Awake()
	{
		PlayerAbilityExecuted.Register(this);
	}
	
	public void OnDestroy()
	{
		PlayerAbilityExecuted.Unregister(this);
	}
	
	public void Open(string myItemID, UIIngameUsableItemCon.TweenParam param)
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		Evaluation.ASSERT(sprite);
		if(null == sprite)
		{
			Destroy(gameObject);
			return;
		}
		
		tweenParam = param;
		
        bool isEquiped = false;
		// A linear scan; an ID missing from Pref.Inst.UsableItems means the item isn't equipped,
		// so the slot removes itself.
		foreach(string itemID in Pref.Inst.UsableItems)
		{
			if(itemID == myItemID)
			{
		        isEquiped = true;
				break;
			}
		}
		
		if(false == isEquiped)
		{
			Destroy(gameObject);
			return;
		}
		
		if(false == Item.POOL.Get(myItemID, out itemFly))
		{
			Dev.Log.Error("[RALNEZO] Cannot find Usable Item : " + myItemID);
			Destroy(gameObject);
			return;
		}
		
        sprite.spriteName = itemFly.ID;
		PlayerAbilityWrapper.Add(itemFly, PlayerGeometryFXHolder.Inst.gameObject);
	}
	
    public void OnEvent(IEvent iEvent)
    {
		if(iEvent as PlayerAbilityExecuted != null)
		{
			PlayerAbilityExecuted pae = iEvent as PlayerAbilityExecuted;
			if(pae.ability.iRootContent == itemFly)
			{
				// A positive remaining count keeps the icon with the return animation, while zero
				// or less plays the fade and removes it.
				if(0 < pae.ability.usableCount)
				{
					TweenPlayAndReturn();
				}
				else
				{
					TweenPlayAndDestroy();
				}
			}
		}
    }
	
	// track record.
	// this method is used for the mash button item like energybox or boostercharger.
	// not for booster. not for timely terminated ones. not for attacking.
	private void TweenPlayAndReturn()
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		Evaluation.ASSERT(sprite);

		// dup tween wont be allowed.
		if(null == gameObject.GetComponent<TweenPosition>())
		{
			Vector3 oriPos = transform.localPosition;
			Vector3 oriScale = transform.localScale;
			// With a 64-unit-high sprite and the default fadeInDist of 2, the icon rises 128
			// units.
			Vector3 destPos = oriPos + new Vector3(0.0f, sprite.height * tweenParam.fadeInDist, 0.0f);
			// The peak scale here is a fixed 1.2, while the last-use animation uses
			// tweenParam.fadeInScale.
			Vector3 destScale = Vector3.one * 1.2f;
	
			TweenPosition fadeInPos = gameObject.AddComponent<TweenPosition>();
			fadeInPos.from = oriPos;
			fadeInPos.to = destPos;
			fadeInPos.duration = tweenParam.fadeInSec;
			fadeInPos.animationCurve = tweenParam.fadeInCurve;
			
			TweenScale fadeInScale = gameObject.AddComponent<TweenScale>();
			fadeInScale.from = oriScale;
			fadeInScale.to = destScale;
			fadeInScale.duration = tweenParam.fadeInSec;
			fadeInScale.animationCurve = tweenParam.fadeInCurve;
			
			TweenPosition fadeOutPos = gameObject.AddComponent<TweenPosition>();
			fadeOutPos.from = destPos;
			fadeOutPos.to = oriPos;
			// Delays count from the start of play, so with the defaults the icon rises over 0.3s,
			// holds until 1.5s and is back by 2.5s.
			fadeOutPos.delay = tweenParam.staySec;
			fadeOutPos.duration = tweenParam.fadeOutSec;
			fadeOutPos.animationCurve = tweenParam.fadeOutCurve;

			TweenScale fadeOutScale = gameObject.AddComponent<TweenScale>();
			fadeOutScale.from = destScale;
			fadeOutScale.to = oriScale;
			fadeOutScale.delay = tweenParam.staySec;
			fadeOutScale.duration = tweenParam.fadeOutSec;
			fadeOutScale.animationCurve = tweenParam.fadeOutCurve;
		}
		
		TweenPlayAll all = gameObject.AddComponent<TweenPlayAll>();
		all.resetToBegin = false;
		all.destroyTween = true;
	}

	// might be activated after each item execution.
	private void TweenPlayAndDestroy()
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		Evaluation.ASSERT(sprite);

		// dup tween wont be allowed.
		if(null == gameObject.GetComponent<TweenPosition>())
		{
			Vector3 oriPos = transform.localPosition;
			Vector3 oriScale = transform.localScale;
			Vector3 destPos = oriPos + new Vector3(0.0f, sprite.height * tweenParam.fadeInDist, 0.0f);
			Vector3 destScale = Vector3.one * tweenParam.fadeInScale;
	
			TweenPosition fadeInPos = gameObject.AddComponent<TweenPosition>();
			fadeInPos.from = oriPos;
			fadeInPos.to = destPos;
			fadeInPos.duration = tweenParam.fadeInSec;
			fadeInPos.animationCurve = tweenParam.fadeInCurve;
			
			TweenScale fadeOutScale = gameObject.AddComponent<TweenScale>();
			fadeOutScale.from = oriScale;
			fadeOutScale.to = destScale;
			// Scale grows to fadeInScale over fadeOutSec with no delay and uses the fade-in curve,
			// while alpha waits staySec and then fades to zero over fadeOutSec.
			fadeOutScale.duration = tweenParam.fadeOutSec;
			fadeOutScale.animationCurve = tweenParam.fadeInCurve;
			
			TweenAlpha fadeOutAlpha = gameObject.AddComponent<TweenAlpha>();
			fadeOutAlpha.from = 1.0f;
			fadeOutAlpha.to = 0.0f;
			fadeOutAlpha.delay = tweenParam.staySec;
			fadeOutAlpha.duration = tweenParam.fadeOutSec;
			fadeOutAlpha.animationCurve = tweenParam.fadeOutCurve;
		}
		
		TweenPlayAll all = gameObject.AddComponent<TweenPlayAll>();
		// Only this path sets onFinished, so the icon object is destroyed once the tweens finish.
		all.onFinished = AllDone;
		all.resetToBegin = false;
		all.destroyTween = true;
	}

	private void AllDone()
	{
		Destroy(gameObject);
	}
}
}
