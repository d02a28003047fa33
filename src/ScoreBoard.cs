using UnityEngine;

namespace RALNEZO
{
// 결과 화면 - 각종 점수들 나열되는 곳
public class ScoreBoard : IResultBoard
{
	public static ScoreBoard Inst;

	public ScoreElement[] elements;
	public float startDelay = 0.5f;
	public float intervalSec = 0.3f;

	int index = -1;
	float nextAt = float.MaxValue;


	void Awake()
	{
		Inst = this;
		gameObject.SetActive(false);
	}

	void Start()
	{
		Evaluation.ASSERT(null != elements);
	}

	void OnDestroy()
	{
		Inst = null;
	}

	void Update()
	{
		// -1 means no element is waiting to start.
		if(-1 ==index)	return;

		if(RealTime.time < nextAt)	return;

		// next element init
		PlayOne();

		// next is last?
		++index;
		// Elements start one by one, after startDelay and then every intervalSec, in array order.
		if(elements.Length <= index)
			index = -1;
	}

	public override bool IsPlayable()
	{
		return true;
	}

	public override void Play()
	{
		gameObject.SetActive(true);
		index = 0;
		nextAt = RealTime.time + startDelay;
	}

	public void OnTweenFinished(ScoreElement.Type type)
	{
		var lastType = elements[elements.Length - 1].type;
		// Only the last element's finish moves on, so the last element must carry a type no other
		// element uses.
		if(lastType != type)	return;
		Dev.Log.Warning("WaitAndPlayNextBoard ");

		WaitAndPlayNextBoard();
	}

	void PlayOne()
	{
		elements[index].Play();
		nextAt = RealTime.time + intervalSec;
	}

	public override void OnClickScreen()
	{
		// 혹시나 첫 턴에 키가 눌러진 경우?
		if(!gameObject.activeInHierarchy || -1 == index)
		{
			base.OnClickScreen();
			return;
		}

		// initialize remained elements
		for(int i = index; i < elements.Length; i++)
			elements[i].Play();

		// mark to finished imediatelly
		index = -1;

		// cancel current tween
		gameObject.AddComponent<RALNEZO.TweenForceEnd>();
	}
}
}
