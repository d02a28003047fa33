/*
 * Holds the game's preference objects in a persistent singleton. Awake fills each preference field
 * from DevSetup's dev data, then pulls stage values by calling Extract on six stage preferences.
 * The same extraction runs each time IStageInst is assigned. OverrideSystemPref later replaces
 * only the general preferences and leaves the player and stage ones as they are.
 */
using UnityEngine;
using System.Collections;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using System.Collections.Generic;

namespace RALNEZO
{
	public class Pref : MonoSingletonUndying<Pref>
	{
		RALNEZO.Content.Instance.IStage iStageInst = null;
		
		string playerCarName = "dev";
		
		/// <summary>
		/// 사용 중인 아이템 목록.
		/// </summary>	
		List<string> usableItems = new List<string>(4);
		long raceBuddy = 0;
		
		/// 검증용 Area
		public DebugPref debug;
		
		public MaxStatusPref maxStatus;
		public DriftPref drift;
		public CameraPref cam;
		public ComboPref combo;
		public InteractionPref interAct;
		public HUVPref huv;
		public FXPref fx;
		public LODPref lod;
		public PlayerPref player;
		
		// 반듯이 스테이지별, 스테이지 기획자별로 달라질 수 있어야 함.
		public CellCreationPref cellCreation;
		public CellAllocationPref cellCombine;
		public TrackPref track;
		public TrafficPref traffic;
		public BuildingCreationPref building;
		public TrafficCreationPref trafficCreation;
		public CheckPointPref checkPoint;
		
		public RALNEZO.Content.Instance.IStage IStageInst
		{
			get { return iStageInst; }
			set
			{
				// Assigning a stage immediately re-runs Extract on the stage preferences, so stage
				// values follow the latest assignment.
				iStageInst = value;
				
				ExtractStageData();
			}
		}
		
		public string PlayerCarName
		{
			get { return playerCarName; }
			set { playerCarName = value; }
		}
		
		public long RaceBuddy
		{
			get { return raceBuddy; }
			set { raceBuddy = value; }
		}
		
		/// <summary>
		/// 사용 아이템 목록.
		/// </summary>
		public System.Collections.Generic.IList<string> UsableItems
		{
			// Callers get a read-only view. The setter clears the list and adds each entry, so
			// later changes to the given collection do not affect it.
			get { return usableItems.AsReadOnly(); }
			set
			{
				usableItems.Clear();
				foreach( string each in value )
				{
					usableItems.Add(each);
				}
			}
		}
		
		void Awake()
		{
			// Pref 참조 시 데이터 초기화가 되 있지 않는 사태를 방지하기 위해 사용.
			Init();
		}
		
		void Init()
		{
			GameObject setup = GameObject.FindWithTag("SYS_DevSetup");
			
			DevSetup devSetup = DevSetup.Inst;
			Dev.Log.Normal(devSetup);
			Dev.Log.Normal(devSetup.dev);
			
			DevSetup.Dev dev = devSetup.dev; // Client Data 로우로 강제 설정.
			
			debug = dev.debug;
			maxStatus = dev.maxStatus;
			drift = dev.drift;
			cam = dev.cam;
			combo = dev.combo;
			interAct = dev.interAct;
			huv = dev.huv;
			fx = dev.fx;
			lod = dev.lod;
			player = dev.player;
			
			cellCreation = dev.cellCreation;
			cellCombine = dev.cellCombine;
			track = dev.track;
			building = dev.building;
			traffic = dev.traffic;
			trafficCreation = dev.trafficCreation;
			
			checkPoint = dev.checkPoint;
			
			// 스테이지 데이터가 설정되 있지 않는 경우
			bool done = iStageInst == null && null != setup && null != setup.GetComponent<DevSetup>();
			
			if( done ) return;
			
			ExtractStageData();
		}
		
		
		public void OverrideSystemPref(DevSetup.Dev dev)
		{
			debug = dev.debug;
			maxStatus = dev.maxStatus;
			drift = dev.drift;
			cam = dev.cam;
			combo = dev.combo;
			interAct = dev.interAct;
			huv = dev.huv;
			fx = dev.fx;
			lod = dev.lod;
		}
		
		/// <summary>
		/// Order: cell creation, cell combine, track, traffic creation, traffic, checkpoint; the
		/// building pref is not extracted.
		/// </summary>
		void ExtractStageData()
		{
			cellCreation.Extract(iStageInst);
			
			cellCombine.Extract(iStageInst);
			
			track.Extract(iStageInst);
			
			trafficCreation.Extract(iStageInst);
			
			traffic.Extract(iStageInst);
			
			checkPoint.Extract(iStageInst);
		}
	}
}
