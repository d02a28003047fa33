/*
 * Result board showing whether the stage quest succeeded. It starts hidden, resets both outcome
 * objects on enable, and reveals one of them by questsuccess. That object's tweens run, and when
 * they finish the chain moves on.
 */
namespace RALNEZO
{
public class MissionBoard : IResultBoard
{
	public UnityEngine.GameObject succeed;
	public UnityEngine.GameObject failed;

	/// <summary>
	/// Hidden until Play makes it active.
	/// </summary>
	void Awake()
	{
		// to ensure initial state
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Both outcomes are hidden on each enable, so a replay never shows a previous result.
	/// </summary>
	void OnEnable()
	{
		succeed.SetActive(false);
		failed.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{

	}

	void OnEanble()
	{
	}

	void OnDisable()
	{
	}

	public override bool IsPlayable()
	{
		var alreadyCleared = Singleton<GameRecord>.Inst.alreadyCleared;
		var isMainStage = !MonoSingletonUndying<Pref>.Inst.IStageInst.isEventStage;
		// Plays when the stage was not already cleared, or on an event stage. An already-cleared
		// main stage skips this board.
		var playable = !alreadyCleared || false == isMainStage;
		return playable;
	}

	public override void Play()
	{
		// is not playable?
		if(!IsPlayable())
		{
			PlayNextBoard();
			return;
		}

		gameObject.SetActive(true);

		// Only one outcome object becomes visible.
		if(Singleton<GameRecord>.Inst.questsuccess)
			ShowSuccess();
		else
			ShowFail();
	}
	
	public void OnAllTweenFinished()
	{
		WaitAndPlayNextBoard();
	}

	void ShowSuccess()
	{
		succeed.SetActive(true);
		// The added TweenPlayAll replays the outcome's tweens from the start and calls back when
		// all of them have finished.
		var tweens = succeed.AddComponent<RALNEZO.TweenPlayAll>();
		tweens.onFinished = OnAllTweenFinished;
		tweens.resetToBegin = true;
	}

	void ShowFail()
	{
		failed.SetActive(true);
		var tweens = failed.AddComponent<RALNEZO.TweenPlayAll>();
		tweens.onFinished = OnAllTweenFinished;
		tweens.resetToBegin = true;
	}
}
}
