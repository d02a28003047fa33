/*
 * Result board shown when the run raised the character level. It displays the account's current
 * level and loads the main character's portrait asynchronously. It plays the level-up effect, runs
 * all tweens on the object, and moves to the next board after they finish.
 */
using UnityEngine;

namespace RALNEZO
{
// 레벨업 체크 (경험치에 따른 레벨 상승여부)
public class LevelupBoard : IResultBoard
{
	public UILabel label;
	public UITexture potrait;
	
	Effect eft = null;

	/// <summary>
	/// One request object per board, reused for the portrait load.
	/// </summary>
	AssetRequest			assetRequest = AssetRequest.Create();

	void Awake()
	{
		Evaluation.ASSERT(null != label);
		Evaluation.ASSERT(potrait);

		// Hidden until Play runs.
		gameObject.SetActive(false);
	}

	// 레벨이 줄어들지도 않는것 같긴 한데
	public override bool IsPlayable()
	{
		// Plays only when the level increased during the run.
		var playable = (0 < Singleton<GameRecord>.Inst.changedLevel);
		return playable;
	}

	public override void Play()
	{
		// Skips itself and continues the chain.
		if(!IsPlayable())
		{
			PlayNextBoard();
			return;
		}

		Dev.Log.Warning(gameObject.name + " Play ");

		// If there is no account or character, the label shows 99 and no portrait is loaded.
		int level = 99;
		Content.Flyweight.Character mainchar = null;
		{
			var myaccount = Content.Instance.MyAccount.Inst;
			if(null != myaccount && null != myaccount.character)
			{
				level = myaccount.character.stock.level;
				mainchar = myaccount.character.stock.flyweight;
			}
		}

		label.text = level.ToString();

		if(null != mainchar && null != MonoSingletonUndying<Loader>.Inst)
		{
			// The portrait stays hidden until its texture arrives, so no stale image is shown.
			potrait.gameObject.SetActive(false);

			// The path is built from the character's Image name under the middle-size character
			// folder.
			var texturePath = "Raw/UITexture/Character/Middle/" + mainchar.Image + ".png";
			assetRequest.LoadAsync(ABType.Raw_UITexture, texturePath, OnCharacterTextureLoaded);
		}

		gameObject.SetActive(true);
	
		// play tween
		{
			var tweens = gameObject.AddComponent<RALNEZO.TweenPlayAll>();
			tweens.onFinished = OnAllTweenFinished;
			// Tweens restart from the beginning, and OnAllTweenFinished advances the chain.
			tweens.resetToBegin= true;
		}
		
		// sound
		PlaySound();
	}

	void OnCharacterTextureLoaded(ref AssetRequest request)
	{
		// On a failed load the portrait stays hidden, while the board still plays and advances.
		if(null == request.Asset)
		{
			Dev.Log.Error("[DC] failed to character full texture.");
			return;
		}

		potrait.mainTexture = request.Asset as Texture;
		potrait.gameObject.SetActive(true);
	}

	public void OnAllTweenFinished()
	{
		Dev.Log.Warning(gameObject.name + " OnAllTweenFinished ");
		WaitAndPlayNextBoard();
	}

	void PlaySound()
	{
		eft = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.LEVELUP);
		EffectInput input;
		input = new EffectInput();
		input.Init();
		// The effect is attached to the player's FX holder and positioned at this board, facing
		// upward.
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = true;
		input.followOwner = true;

		input.pos = this.transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);

		eft.Open(input);
		eft.Play();
	}

	void StopSound()
	{
		// Only an effect created by PlaySound is stopped and handed back to FXManager.
		if(null == eft) return;
		eft.Stop();
		MonoSingleton<FXManager>.Inst.Release(eft);
	}
}
}
