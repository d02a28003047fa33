/*
 * Accumulates the statistics of one run (score, distance, kills, crashes, drift grades, pickups,
 * combos and experience) by listening to gameplay events, and later judges the stage quest against
 * them. The constructor subscribes the singleton to ten event types. OnEvent updates counters,
 * re-raises IngameScoreAdded or IngameMitoAdded for score and currency gains, and raises
 * GameRecordUpdate after kills and movement. Init or Clear must run before a stage to zero the
 * counters, and UpdateQuestResult after it to set questsuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
	using Content.Helper;
	using Content.Flyweight;
	using Content.Instance;
	using IStage = Content.Instance.IStage;


	public class GameRecord : Singleton<GameRecord>, EventManager.IHandler
	{
		/// <summary>
		/// Backing fields are read and written through the properties below, so values pass through
		/// Encode and Decode; the Combo check in IsSuccess is the one direct read.
		/// </summary>
		private long _score;				// 게임 스코어
		private long _bestScore;			// 베스트 스코어
		private long _distance;			// 총 이동 거리
		private int _huvkillcnt;			// 악성차량 처치 갯수
		private int _huvSpawned;			// 악성차량 스폰 갯수
		private int _crashcnt;				// 추돌 갯수
		private int _driftcntperfect;		// 완벽한 패달
		private int _driftcntgood;			// 드리프트 패달 갯수
		private int _driftcntbad;			// 베드 페달?
		private int _mito;					// 미토 갯수
		private bool _alreadyCleared;		// 이미 클리어 된 스테이지?
		private bool _questsuccess;			// 퀘스트 결과 성공 실패
		private int _totalComboCount;		// 콤보 총 횟수
		private int _bestComboCount;		// 베스트 콤보 갯수
		private long _experience;			// 경험치
		private int _bonusPointBoost;		// 보너스 포인트 증폭?
		private int _changedLevel;			// 레벨 변화
		private bool _bestScoreUpdated;		// 베스트 스코어가 이번에 업데이트 되었는가?
		private bool _bestDistUpdated;		// 베스트 디스턴스가 이번에 업데이트 되었는가?
		
		/// <summary>
		/// IngameScoreAdded and IngameMitoAdded are subscribed too, so the notifications this class
		/// raises come back to OnEvent, which has no branch for them and ignores them.
		/// </summary>
		public GameRecord()
		{
			PlayerCollision.Register(this);		// 충돌 관련 이벤트 처리
			DriftInput.Register(this);			// 드리프트 입력
			HUVDestroyed.Register(this);		// 악성 차량 파괴
			NPCVehicleSpawned.Register(this);	// NPC 차량 생성
			PlayerMoved.Register(this);			// 플레이어 이동
			IngameMitoAdded.Register(this);		// 인게임 미토 추가
			IngameScoreAdded.Register(this);	// 인게임 스코어 추가
			ComboSuccess.Register(this);		// 콤보 성공
			ComboFailed.Register(this);			// 콤보 실패
			PlayerTouchCoinBox.Register(this);	// 플레이어 박스 터치
		}

		/// - property ---------------------------------------------------------
		/// 현재 스코어
		public long score
		{
			get { return Decode(_score); }
			set { _score = Encode(value); }
		}

		/// 최고기록
		public long bestScore
		{
			get { return Decode(_bestScore); }
			set { _bestScore = Encode(value); }
		}

		// [] 거리
		public long distance
		{
			get { return Decode(_distance); }
			set { _distance = Encode(value); }
		}

		// [] 주행 중 격파한 악성 운전자 수
		public int huvkillcnt
		{
			get { return Decode(_huvkillcnt); }
			set { _huvkillcnt = Encode(value); }
		}

		// [] 앞에 등장한 악성 운전자 수
		public int huvSpawned
		{
			get { return Decode(_huvSpawned); }
			set { _huvSpawned = Encode(value); }
		}

		// [] 다른 차량을 타고 다니시는 국토교통부장관님들에게 받은 직격탄 수
		public int crashcnt
		{
			get { return Decode(_crashcnt); }
			set { _crashcnt = Encode(value); }
		}

		// [] 퍼펙트 드리프트 횟수
		public int driftcntperfect
		{
			get { return Decode(_driftcntperfect); }
			set { _driftcntperfect = Encode(value); }
		}

		// [] 굿 드리프트 횟수
		public int driftcntgood
		{
			get { return Decode(_driftcntgood); }
			set { _driftcntgood = Encode(value); }
		}

		// [] 배드 드리프트 횟수
		public int driftcntbad
		{
			get { return Decode(_driftcntbad); }
			set { _driftcntbad = Encode(value); }
		}

		// [] 줍줍
		public int mito
		{
			get { return Decode(_mito); }
			set { _mito = Encode(value); }
		}

		// [] 원타임 퀘스트는 이미 클리어한 적이 있다.(재도전 시에만)
		public bool alreadyCleared
		{
			get { return Decode(_alreadyCleared); }
			set { _alreadyCleared = Encode(value); }
		}

		// [] 퀘스트 성공 
		public bool questsuccess
		{
			get { return Decode(_questsuccess); }
			set { _questsuccess = Encode(value); }
		}

		// [] 콤보 총갯수
		public int totalComboCount
		{
			get { return Decode(_totalComboCount); }
			set { _totalComboCount = Encode(value); }
		}

		// [] 콤보 최고기록 근성이 있다면 한 번에 몰아서 해도 상관없다.
		public int bestComboCount
		{
			get { return Decode(_bestComboCount); }
			set { _bestComboCount = Encode(value); }
		}

		// [] 경험치
		public long experience
		{
			get { return Decode(_experience); }
			set { _experience = Encode(value); }
		}

		public int bonusPointBoost
		{
			get { return Decode(_bonusPointBoost); }
			set { _bonusPointBoost = Encode(value); }
		}

		// [] 클리어 후 레벨 포인트(계량,자유주행 스테이지에는 적용되지 않음!)
		public int changedLevel
		{
			get { return Decode(_changedLevel); }
			set { _changedLevel = Encode(value); }
		}

		// [] void? 이번 단계에서 갱신하였는가!
		public bool bestScoreUpdated
		{
			get { return Decode(_bestScoreUpdated); }
			set { _bestScoreUpdated = Encode(value); }
		}

		// [] void? 이번 단계에 거리를 갱신하였는가!
		public bool bestDistUpdated
		{
			get { return Decode(_bestDistUpdated); }
			set { _bestDistUpdated = Encode(value); }
		}

		private List<Reward> _rewards = new List<Reward>();
		/// <summary>
		/// Callers get a read-only wrapper over the live list; entries are added only through Add
		/// and dropped by Clear.
		/// </summary>
		public IList<Reward> rewards { get { return _rewards.AsReadOnly(); } }
		/// - public methods ---------------------------------------------------
		public void Add( Reward reward )
		{
			_rewards.Add(reward);
		}

		/// <summary>
		/// Clear runs first, so with a null stage alreadyCleared stays false. Otherwise it records
		/// whether the stage was already Cleared before this attempt.
		/// </summary>
		public void Init( IStage iStage )
		{
			Clear();
			if( null != iStage)
			{
				alreadyCleared = StageHelper.State(iStage) == Define.StageState.Cleared;
			}
		}

		/// <summary>
		/// Resets the per-run counters and rewards. bestScore, bestScoreUpdated, bestDistUpdated
		/// and the perfect-drift chain keep their values.
		/// </summary>
		public void Clear()
		{
			score = 0; distance = 0; huvkillcnt = 0; crashcnt = 0; driftcntperfect = 0;
			driftcntgood = 0; driftcntbad = 0; mito = 0; questsuccess = false;
			alreadyCleared = false;
			huvSpawned = 0; bestComboCount = 0; totalComboCount = 0; experience = 0;
			bonusPointBoost = 0;
			changedLevel = 0;
			_rewards.Clear();
		}

		public void OnEvent( IEvent iEvent )
		{
			if( iEvent is PlayerCollision )
			{
				PlayerCollision e = iEvent as PlayerCollision;
				// Only entering contacts are counted; other collision states return without
				// changes.
				if( e.colState != Define.ColState.Enter )
				{
					return;
				}
				
				int layer = e.col.layer;
				int traffic = MonoSingletonUndying<Layers>.Inst.trafficLayer;
				int guardRail = MonoSingletonUndying<Layers>.Inst.guardRailLayer;
				
				// Collision
				if( e.collision && traffic == layer)
				{
					crashcnt += 1;
				}
				if( guardRail == layer )
				{
					crashcnt += 1;
				}
			}
			else if( iEvent is DriftInput )
			{
				DriftInput e = iEvent as DriftInput;
				switch( e.input )
				{
				case Define.UserInput.BadDrift:
					driftcntbad += 1;
					perfectDriftChain = 0;
					break;
				case Define.UserInput.NormalDrift:
					score += Point.onGoodDrift;
					NotifyScoreChanged(iEvent, Point.onGoodDrift);
					mito += Mito.onGoodDrift;
					NotifyMitoChanged(iEvent, Mito.onGoodDrift);
					perfectDriftChain = 0;
					driftcntgood += 1;
					break;
				case Define.UserInput.PerfectDrift:
					// Consecutive perfect drifts earn more. With the chain at 0, 1 and 2 the
					// points are 800, 900 and 1000, and a bad or normal drift resets the chain to
					// 0.
					int perfectDriftPoint = Point.onPerfectDrift+perfectDriftChain*Point.onPerfectDriftChain;
					score += perfectDriftPoint;
					NotifyScoreChanged(iEvent, perfectDriftPoint);
					mito += Mito.onPerfectDrift;
					NotifyMitoChanged(iEvent, Mito.onPerfectDrift);
					driftcntperfect += 1;
					perfectDriftChain++;
					break;
				}
			}
			else if( iEvent is NPCVehicleSpawned )
			{
				NPCVehicleSpawned e = iEvent as NPCVehicleSpawned;
				if(e.isHUV)
				{
					huvSpawned++;
				}
			}
			else if( iEvent is HUVDestroyed )
			{
				huvkillcnt += 1;

				// Exp
				HUVDestroyed e = iEvent as HUVDestroyed;
				Content.Flyweight.HUV huvFly =  e.iFlyweight as Content.Flyweight.HUV;
				// Without a HUV flyweight only the kill count rises; experience, score and mito
				// stay unchanged.
				if( null != huvFly )
				{
					experience += huvFly.Exp;
					// Score is HP times 10, so HP 4 gives 40. The local variable shadows the
					// property, hence this.score on the next line.
					int score = huvFly.HP * RALNEZO.GameRecord.Point.onKillHuv;
					this.score += score;
					NotifyScoreChanged(iEvent, score);
					mito += Mito.onKillHuv;
					NotifyMitoChanged(iEvent, Mito.onKillHuv);
				}

				// update
				GameRecordUpdate update = GameRecordUpdate.Instance();
				update.triggerEvent = iEvent;
				update.Execute();
			}
			else if( iEvent is PlayerMoved )
			{
				PlayerMoved e = iEvent as PlayerMoved;
				// The full total is truncated each time, so distance 120 and totalMoved 125.7 add
				// 5 points, and a later 126.2 adds 1. No fraction is lost between events.
				long totalMoved = (long)e.totalMoved;
				if (distance != totalMoved)
				{
					long distanceToAdd = (totalMoved - distance)*RALNEZO.GameRecord.Point.onOneMeter;
					score += distanceToAdd;
					// The cast to int narrows only the notification; the score itself takes the
					// long value.
					NotifyScoreChanged(iEvent, (int)distanceToAdd);

					distance = totalMoved;
				}

				// update
				GameRecordUpdate update = GameRecordUpdate.Instance();
				update.triggerEvent = iEvent;
				update.Execute();
			}
			else if ( iEvent is ComboSuccess )
			{
				totalComboCount++;
		
				score += RALNEZO.GameRecord.Point.onCombo;
				NotifyScoreChanged(iEvent, RALNEZO.GameRecord.Point.onCombo);
				
			}
			else if ( iEvent is ComboFailed )
			{
				// A broken combo commits the current combo length as the best if it is longer, so
				// best 7 and current 9 give 9.
				bestComboCount = Mathf.Max(PlayerStock.Inst.CurComboCount, bestComboCount);
			}
			else if ( iEvent is PlayerTouchCoinBox )
			{
				// Adds one, which matches Mito.onOneCoinBox in the notification.
				mito ++;
				NotifyMitoChanged(iEvent, Mito.onOneCoinBox);
			}
		}

		/// <summary>
		/// Call this after the run ends. It reads the quest for Pref.Inst.IStageInst, which must
		/// resolve to a quest.
		/// </summary>
		public void UpdateQuestResult()
		{
			questsuccess = IsSuccess();
		}
		/// - private methods --------------------------------------------------
		private bool IsSuccess()
		{
			Quest fly = StageHelper.QuestFly(Pref.Inst.IStageInst);

			Define.Quest questType = fly.Type;
			long questValue = fly.Value;

			bool success = true;
			// Each known type passes when its counter reaches the target, so a Score quest of 5000
			// passes at exactly 5000. Unknown types fail and log an error.
			if( questType == Define.Quest.KillHUV)
			{
				// 악성차량 격파 갯수로 체크
				long huvSpecified = questValue;
				if( huvkillcnt < huvSpecified)
				{
					success = false;
				}
			}
			else if ( questType == Define.Quest.Distance)
			{
				// 목표시간 모두 운전
				long destDistance = questValue;
				if( distance < destDistance)
				{
					success = false;
				}
			}
			else if ( questType == Define.Quest.Score)
			{
				// 목표 점수 달성
				long scoreSpecified = questValue;
				if( score < scoreSpecified) 
				{
					success = false;
				}
			}
			else if( questType == Define.Quest.Combo)
			{	
				// 목표 콤보(최고콤보로 평가)
				long comboSpecified = questValue;
				if( _bestComboCount < comboSpecified)
				{
					success = false;
				}
			}
			else
			{
				success = false;
				Dev.Log.Error("[DC] Unknown quest type : " + questType);
			}
			return success;
		}
		

		/// <summary>
		/// The raised event carries both the cause (triggerEvent) and the amount, so listeners see
		/// why the value changed and by how much.
		/// </summary>
		private void NotifyScoreChanged( IEvent iEvent, int add )
		{
			IngameScoreAdded added = IngameScoreAdded.Instance();
			added.triggerEvent = iEvent;
			added.add = add;
			added.Execute();
		}

		private void NotifyMitoChanged( IEvent iEvent, int add )
		{
			IngameMitoAdded added = IngameMitoAdded.Instance();
			added.triggerEvent = iEvent;
			added.add = add;
			added.Execute();
		}

		/// 인코딩 / 디코딩
		private int Encode( int v ) { return v; }
		/// <summary>
		/// These are identity transforms, so the backing fields hold exactly the exposed values.
		/// </summary>
		private int Decode( int v ) { return v; }
		private long Encode( long v ) { return v; }
		private long Decode( long v ) { return v; }
		private bool Encode( bool v ) { return v; }
		private bool Decode( bool v ) { return v; }
		
		/// <summary>
		/// Counts perfect drifts in a row; only the drift handling in OnEvent changes it.
		/// </summary>
		private int perfectDriftChain;
		public class Point
		{
			public const int onOneMeter = 1;
			public const int onKillHuv = 10;
			
			public const int onBadDrift = 0;
			public const int onGoodDrift = 300;
			public const int onPerfectDrift = 800;
			public const int onPerfectDriftChain = 100;
			
			public const int onCombo =  5;
		}

		public class Mito
		{
			public const int onOneCoinBox = 1;
			public const int onKillHuv = 30;
			public const int onGoodDrift = 5;
			public const int onPerfectDrift = 10;
		}

		public struct Reward
		{
			public Define.Contents	content;
			public string			id;
			public int				count;
			public int				level;
		}
	}
}
