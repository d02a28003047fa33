/*
 * Opens the four usable-item slots at Start with fixed item IDs and one shared TweenParam, so
 * every slot animates the same way; a slot whose item isn't equipped destroys itself inside Open.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class UIIngameUsableItemCon : MonoBehaviour
{
	public UIIngameUsableItem item1;
	public UIIngameUsableItem item2;
	public UIIngameUsableItem item3;
	public UIIngameUsableItem item4;
	
	[System.Serializable]
	public class TweenParam
	{
		public AnimationCurve fadeInCurve;
		public AnimationCurve stayCurve;
		public AnimationCurve fadeOutCurve;
		
		/// <summary>
		/// fadeInDist multiplies the sprite height to give the rise distance, and fadeInScale is
		/// the peak scale only in the last-use animation.
		/// </summary>
		public float fadeInDist = 2.0f;
		public float fadeInScale = 1.5f;
		public float fadeInSec = 0.3f;
		public float staySec = 1.5f;
		public float fadeOutSec = 1.0f;
	}
	
	public TweenParam tweenParam;
	
	void Start()
	{
		Evaluation.ASSERT(item1);
		Evaluation.ASSERT(item2);
		Evaluation.ASSERT(item3);
        Evaluation.ASSERT(item4);
		
		item1.Open("I_cs_turbo", tweenParam);
		item2.Open("I_cs_startfuel", tweenParam);
		item3.Open("I_cs_boostercharge", tweenParam);
		item4.Open("I_cs_endfuel", tweenParam);
	}
}
}
