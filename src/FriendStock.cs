/*
 * Speed and lane rules for the race-buddy car, tying its speed to the player's current speed.
 */
using System;
using UnityEngine;
using Math = System.Math;

using RALNEZO;

namespace RALNEZO
{
[SLua.CustomLuaClass]
public class FriendStock : CarStock
{
////////////////////////////////////////////////////////////////////////////////
//
// 데이터 멤버
//
////////////////////////////////////////////////////////////////////////////////
	private bool boosterOn;

	private float slowThenPlayer = 0.9f;
	private float fasterThenPlayer = 1.1f;
	public bool missionFinished;

	[DCToLuaAttribute.Ignore]
	public GuardRail guardRail;


////////////////////////////////////////////////////////////////////////////////
//
// property
//
////////////////////////////////////////////////////////////////////////////////
	public override int laneNum
	{
		get
		{
			// Lane index from the lateral shift: width 4, 3 lanes and shiftDist -2 give (12 - 2) /
			// 4 = 2.5, truncated to 2. Assignments are ignored.
			TrackPref.BuildTime bld = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			float width = bld.laneWidth;
			float num = bld.laneCount;
			float middle = width * num + posInfo.shiftDist;
			float lane = middle / width;
			return (int)lane;
		}
		set
		{
		}
	}

////////////////////////////////////////////////////////////////////////////////
//
// MonoBehaviour function
//
////////////////////////////////////////////////////////////////////////////////
	protected override void _OnDestroy()
	{
		guardRail = null;
	}

////////////////////////////////////////////////////////////////////////////////
//
// 내부용 method
//
////////////////////////////////////////////////////////////////////////////////
	public void Open()
	{
		// The cap starts at 110% of the player's current speed; boost and mission flags are reset
		// for a new appearance.
		mMaxSpeed = PlayerStock.Inst.curSpeed * fasterThenPlayer;
		boosterOn = false;
		missionFinished = false;
	}
	
	public override void UpdateSpeed()
	{
		// After GoAway the car never drops below 110% of the player's speed but keeps any higher
		// speed; otherwise 110% when boosted, 90% when not.
		if(missionFinished)
		{
			PlayerStock ply = PlayerStock.Inst;
			curSpeed = Mathf.Max(curSpeed, ply.curSpeed * fasterThenPlayer);
		}
		else if(boosterOn)
			curSpeed = PlayerStock.Inst.curSpeed * fasterThenPlayer;
		else
			curSpeed = PlayerStock.Inst.curSpeed * slowThenPlayer;

		// Anything under 30 becomes 20: a player at 25 gives 22.5, which is set to 20.
		if (curSpeed < 30)
			curSpeed = 20;

		mSpeedFactor = Mathf.Min(1f, mCurSpeed / PlayerStock.Inst.maxSpeed);
	}
	
	public override void InstancBoost()
	{
		boosterOn = true;
	}

	public override void BoostCancel()
	{
		boosterOn = false;
	}
}
}
