/*
 * One animated row on the score board. It starts with only its title visible. Play picks a value
 * from GameRecord by its type and counts up to it with a TweenNumber. When the count finishes, the
 * optional child is shown when a best score was set or in offline play. The row reports to
 * ScoreBoard once the child's longest Once tween ends, or at once when there is none. ScoreBoard
 * advances only when the report comes from its last element's type.
 */
using UnityEngine;

namespace RALNEZO
{
public class ScoreElement : MonoBehaviour
{
	/// <summary>
	/// Selects which GameRecord value the row displays. None is not a playable type.
	/// </summary>
	public enum Type
	{
		None, 
		TotalScore,
		Distance,
		Combo,
		Exp,
		KillHUV, 
		BonusPoint, 
		Mito,
	}

	public Type		type;
	/// <summary>
	/// Extra object shown after the count for a new best score or offline play. It may be null.
	/// </summary>
	public GameObject child;

	TweenNumber tweenNumber;
	public float durationSec = 1.0f;

	// Use this for initialization
	public void Start()
	{
		// get TweenNumber
		for(int i = 0, cnt = transform.childCount; i < cnt; ++i)
		{
			// Takes the first child holding a TweenNumber. Later children are not searched.
			tweenNumber = transform.GetChild(i).gameObject.GetComponent<TweenNumber>();
			if(null != tweenNumber)	break;
		}
		Evaluation.ASSERT(null != tweenNumber);

		// Children are hidden until Play, leaving only the title.
		ShowTitleOnly();
	}

	void ShowTitleOnly()
	{
		gameObject.SetActive(true);
		foreach(Transform child in transform)
			child.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reveals the number and other children, keeping the best-score child hidden until the count
	/// ends.
	/// </summary>
	void ShowAllExceptChild()
	{
		gameObject.SetActive(true);
		foreach(Transform child in transform)
		{
			if(null != this.child && child == this.child.transform)
				child.gameObject.SetActive(false);
			else
				child.gameObject.SetActive(true);
		}
	}

	// 이거에 필요한 정보를 유니티 인스펙터에서 notify 받듯이 핸들러를 정해서 세팅 대입해준다
	public void Play()
	{
		switch(type)
		{
			case Type.TotalScore:
				tweenNumber.Init(0);
				tweenNumber.Play(Singleton<GameRecord>.Inst.score, durationSec);
				break;

			case Type.Distance:
				// Distance is shown with an m suffix.
				tweenNumber.Init(0, string.Empty, "m");
				tweenNumber.Play(Singleton<GameRecord>.Inst.distance, durationSec);
				break;
				
			case Type.Combo:
				tweenNumber.Init(0);
				tweenNumber.Play(Singleton<GameRecord>.Inst.bestComboCount, durationSec);
				break;

			case Type.Exp:
				tweenNumber.Init(0);
				tweenNumber.Play(Singleton<GameRecord>.Inst.experience, durationSec);
				break;

			case Type.KillHUV:
				tweenNumber.Init(0);
				tweenNumber.Play(Singleton<GameRecord>.Inst.huvkillcnt, durationSec);
				break;

			case Type.BonusPoint:
				// Bonus point is shown with a % suffix.
				tweenNumber.Init(0, string.Empty, "%");
				tweenNumber.Play(Singleton<GameRecord>.Inst.bonusPointBoost, durationSec);
				break;
			case Type.Mito:
				tweenNumber.Init(0);
				tweenNumber.Play(Singleton<GameRecord>.Inst.mito, durationSec);
				break;

			default:
				// Rows of type None, or of an unhandled type, return before any callback is set,
				// so they never report finishing.
				Evaluation.ASSERT(false);
				return;
		}
		
		// 콜백	// OnEnable에서 초기화하면 불시호출위험 있음 (초기화 순서 암것도 안정해진 시점에서 불려질 수 있었음)
		tweenNumber.callback = this.OnAllTweenFinished;

		ShowAllExceptChild();
	}

	// 지정된 애니메이션들 플레이 끝
	public void OnAllTweenFinished()
	{
		UITweener childTween = null;
		if(null != child)
		{
			// The same condition is checked again in SetActive, so the child is only ever switched
			// on here.
			if(Singleton<GameRecord>.Inst.bestScoreUpdated || false == GameStartingInfo.onlineMode)
			{
				child.SetActive(Singleton<GameRecord>.Inst.bestScoreUpdated || false == GameStartingInfo.onlineMode);
				var childTweens = child.GetComponents<UITweener>();
				float childLongest = 0f;
				foreach(UITweener t in childTweens)
				{
					// Only Once-style tweens finish, so the longest of them marks when the child's
					// animation is done.
					if(UITweener.Style.Once != t.style)	continue;
					if(childLongest < t.duration)
					{
						childTween = t;
						childLongest = t.duration;
					}
				}
			}
		}

		if(null != childTween)
		{
			// Reporting waits for the child's animation to finish.
			childTween.onFinished.Add(new EventDelegate(OnChildTweenFinished));
		}
		else
		{
			// With no child or no finishing tween, the row reports as soon as the count ends.
			ScoreBoard.Inst.OnTweenFinished(this.type);
		}
	}

	public void OnChildTweenFinished()
	{
		ScoreBoard.Inst.OnTweenFinished(this.type);
	}
}
}
