/*
 * Development settings object that persists across scenes. The first instance survives scene loads
 * and builds its Dev preferences; later instances destroy themselves. Dev.Init takes
 * world-generation prefs from the shared Pref singleton when a stage instance exists, and
 * otherwise initialises its own. Player prefs come from Pref unless the car name is "dev". The
 * remaining groups are always initialised, and the result is then handed to
 * Pref.OverrideSystemPref.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO {
	public class DevSetup : MonoBehaviour {
		[System.Serializable]
		public class Dev {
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
			public CellCreationPref cellCreation;
			public CellAllocationPref cellCombine;
			public TrackPref track;
			public BuildingCreationPref building;
			public TrafficPref traffic;
			public TrafficCreationPref trafficCreation;
			public CheckPointPref checkPoint;

			public void Init() {
				// If a stage instance exists, these groups are taken from Pref instead of the
				// values set on this object.
				if (MonoSingletonUndying<Pref>.Inst.IStageInst != null) {
					cellCreation = MonoSingletonUndying<Pref>.Inst.cellCreation;
					cellCombine = MonoSingletonUndying<Pref>.Inst.cellCombine;
					track = MonoSingletonUndying<Pref>.Inst.track;
					building = MonoSingletonUndying<Pref>.Inst.building;
					traffic = MonoSingletonUndying<Pref>.Inst.traffic;
					trafficCreation = MonoSingletonUndying<Pref>.Inst.trafficCreation;
					checkPoint = MonoSingletonUndying<Pref>.Inst.checkPoint;
				} else {
					cellCreation.Init ();
					cellCombine.Init ();
					track.Init ();
					building.Init ();
					traffic.Init ();
					trafficCreation.Init ();
					checkPoint.Init ();
				}

				// Only the car name "dev" keeps this object's player values, calling Init on them.
				if(MonoSingletonUndying<Pref>.Inst.PlayerCarName != "dev") {
					player = MonoSingletonUndying<Pref>.Inst.player;
				} else {
					player.Init ();
				}

				debug.Init();
				maxStatus.Init();
				drift.Init();
				cam.Init();
				combo.Init();
				interAct.Init();
				huv.Init();
				fx.Init();
				lod.Init();

				// Called last, once every group has been filled.
				MonoSingletonUndying<Pref>.Inst.OverrideSystemPref (this);

			}
		}

		public static DevSetup Inst = null;

		public float var1;
		public float var2;
		public float var3;
		public float var4;
		public float var5;
		public DevSetup.Dev dev;

		public List<string> packetAlarms = new List<string>();

		void OnDestroy() {
			RALNEZO.Dev.Log.Normal("Destroying " + gameObject.name);
		}

		void OnApplicationQuit() {
		}

		void Awake() {
			// A second copy, for example from reloading a scene, is destroyed before it can run
			// Init or become Inst.
			if (null != Inst) {
				Destroy (gameObject);
				return;
			}
			Inst = this;
			DontDestroyOnLoad(gameObject);

			dev.Init ();
		}

		public void Refresh() {
		}
	}
}
