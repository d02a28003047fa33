/*
 * Spawns, pools and retires enemy vehicles for the current stage. At load time it registers a step
 * with the loading system: OnStartLoad fetches the system and guard-rail prefabs, then Load builds
 * one vehicle per stage flyweight and puts it in the recycle bin. During play, PrepareDeploy runs
 * on a timer, announces an approach and schedules Deploy. Deploy places a pooled or new vehicle
 * ahead of the player on the cell that contains the spawn point. cur and incommingCnt together cap
 * the live plus pending vehicles at max, and cell events or withdrawal send vehicles back to the
 * pool.
 */
namespace RALNEZO {
	using UnityEngine;
	using System.Collections.Generic;

	public class HUVManager : MonoBehaviour, EventManager.IHandler {
		private GameObject sysPrefab;
		private GameObject guardPrefab;

		public static HUVManager Inst;

		private Transform tx;

		/// <summary>
		/// With max at 1, only one vehicle can be live or on its way at any time.
		/// </summary>
		private int max = 1;
		private int cur;
		private int incommingCnt;
		private uint huvIndex = 1;

		/// <summary>
		/// The pool is keyed by flyweight IDNum. It holds at most one inactive vehicle per ID and
		/// at most 10 in total.
		/// </summary>
		private Dictionary<int, GameObject> recycleBin = new Dictionary<int, GameObject>();

		private List<Content.Flyweight.HUV> loadList = new List<Content.Flyweight.HUV>(2);

		private void OnDestroy() {
			if (null != recycleBin) {
				recycleBin.Clear();
				recycleBin = null;
			}
			Inst = null;
		}

		void InitializeFactory() {
			PrepareLoad();

			Loading msg = Loading.Instance();
			msg.cat = Loading.Cat.Ingame;
			msg.step = Loading.Step.Regist;
			msg.count = loadList.Count;
			// The loading system calls Load repeatedly. Each call builds one vehicle, and 0 means
			// the list is done.
			msg.loader = new Delegator.INT(Load);
			msg.onStart = new Delegator.VOID(OnStartLoad);
			msg.Execute();
		}

		void PrepareLoad() {
			Content.Flyweight.HUVGroup huvGroup = Content.Helper.StageHelper.HuvGroupFly(MonoSingletonUndying<Pref>.Inst.IStageInst);
			if (null == huvGroup || huvGroup.Count == 0) {
				return;
			}
			foreach (Content.Flyweight.HUV huv in huvGroup.HUVs) {
				loadList.Add(huv);
			}
		}

		void OnStartLoad() {
			sysPrefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System, "Prefab/System/HUVCar.prefab");
			guardPrefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System, "Prefab/System/GuidRail.prefab");
			Evaluation.ASSERT(sysPrefab);
			Evaluation.ASSERT(guardPrefab);
		}

		int Load() {
			if (loadList.Count == 0) {
				// Once the list is empty it is set to null, so this factory works only for the
				// loading it was prepared for.
				loadList = null;
				return 0; // Complete
			}
			Content.Flyweight.HUV iFlyweight = loadList[0];
			loadList.RemoveAt(0);
			// Capture needs sysPrefab and guardPrefab, which OnStartLoad assigns. The new vehicle
			// is deactivated and pooled right away, so the first deployments can reuse it.
			GameObject obj = Capture(iFlyweight, Vector3.zero, Quaternion.identity);
			obj.SetActive(false);
			Release(obj);

			return 1; // Resource loaded
		}

		GameObject Capture(Vector3 pos, Quaternion rot) {
			Content.Flyweight.HUVGroup huvGroup = Content.Helper.StageHelper.HuvGroupFly(MonoSingletonUndying<Pref>.Inst.IStageInst);
			if (null == huvGroup || huvGroup.Count == 0) {
				return null;
			}
			// The vehicle type is chosen uniformly from the stage's group. A pooled vehicle of
			// that ID is reused and removed from the bin; otherwise a new one is built.
			int randomPick = Random.Range(0, huvGroup.Count);
			Content.Flyweight.HUV flyweight = huvGroup.HUVs[randomPick];
			Dev.Log.Normal("HUV [" + flyweight.IDNum + "]");

			GameObject obj;
			if (recycleBin.TryGetValue(flyweight.IDNum, out obj)) {
				obj.transform.position = pos;
				obj.transform.rotation = rot;

				recycleBin.Remove(flyweight.IDNum);
				Dev.Log.Normal("HUV [" + flyweight.IDNum + "] created from recyclebin");
				return obj;
			}
			return Capture(flyweight, pos, rot);
		}

		GameObject Capture(Content.Flyweight.HUV flyweight, Vector3 pos, Quaternion rot) {
			Dev.Log.Normal("HUV [" + flyweight.IDNum + "] created new one");
			GameObject obj = Instantiate(sysPrefab, pos, rot) as GameObject;

			HUV huvComponent = obj.GetComponent<HUV>();

			GameObject guardRailObj = Instantiate(guardPrefab) as GameObject;
			GuardRail guardRail = guardRailObj.GetComponent<GuardRail>();

			HUVStock huvStock = huvComponent.stock;
			huvStock.iFlyweight = flyweight;
			huvStock.guardRail = guardRail;

			guardRail.Target = obj.transform;
			guardRail.CarStock = huvComponent.stock;

			// The visible body comes from the vehicle prefab named by the flyweight's Model and is
			// attached under Geometry/Body by SetGeomBody.
			GameObject geom = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Vehicle, "Prefab/Vehicle/" + flyweight.Model + ".prefab");
			GameObject body = Instantiate(geom) as GameObject;
			huvComponent.SetGeomBody(body, sysPrefab.name);

			CarVisualSetting.Inst.OnCreation(Define.Car.HUV, obj);

			return obj;
		}

		void Release(GameObject huvObj) {
			HUV huvComponent = huvObj.GetComponent<HUV>();
			// Vehicles that do not fit in the pool, because the ID is already stored or 10 are
			// held, are destroyed together with their GuardRail.
			if (!recycleBin.ContainsKey(huvComponent.stock.iFlyweight.IDNum)
				&& recycleBin.Count < 10) {
				recycleBin.Add(huvComponent.stock.iFlyweight.IDNum, huvObj);
				huvObj.SetParent(tx);
			}
			else {
				GuardRail guardRail = huvComponent.stock.guardRail;
				Destroy(guardRail);
				Destroy(huvObj);
			}
		}

		void Awake() {
			Inst = this;
			tx = transform;
			InitializeFactory();
		}

		void Start() {
		}

		void OnEnable() {
			PreCellDeallocation.Register(this);
			HUVPassCell.Register(this);

			// The first deployment attempt comes 30 seconds after enabling, then one every
			// spawnInterval seconds from Pref.
			InvokeRepeating("PrepareDeploy", 30.0f, MonoSingletonUndying<Pref>.Inst.huv.spawnInterval);
		}

		void OnDisable() {
			PreCellDeallocation.Unregister(this);
			HUVPassCell.Unregister(this);
		}

		public void OnEvent(IEvent iEvent) {
			System.Type type = iEvent.GetType();
			if (typeof(PreCellDeallocation) == type) {
				PreCellDeallocation preCellWithdraw = iEvent as PreCellDeallocation;
				OnPreCellWithdraw(preCellWithdraw.cell);
			}
			else if (typeof(HUVPassCell) == type) {
				HUVPassCell event_ = iEvent as HUVPassCell;
				OnHUVPassCell(event_.stock, event_.cell);
			}
			else {
				Evaluation.ASSERT(false);
			}
		}

		public void OnPreCellWithdraw(Cell cell) {
			Transform placeholder = cell.huvHolder;
			// The loop runs backwards because WithDraw can reparent a child to the manager, which
			// shifts the holder's child indices. Children still left are detached afterwards.
			for (int i = placeholder.childCount - 1; i >= 0; i--) {
				WithDraw(placeholder.GetChild(i).gameObject);
			}
			placeholder.DetachChildren();
		}

		public void WithDraw(GameObject huvObj) {
			if (null == huvObj)
				return;
			// OnWithDraw runs before deactivation so it can raise HUVEscaped for a vehicle that
			// neither died nor fled.
			huvObj.GetComponent<HUV>().OnWithDraw();
			huvObj.SetActive(false);
			Release(huvObj);
			cur--;
		}

		public void PrepareDeploy() {
			if (!MonoSingletonUndying<Pref>.Inst.debug.enableHUV) {
				return;
			}
			// Vehicles waiting for Deploy count against max. For example, with max 1, cur 0 and
			// incommingCnt 1, further ticks return here until Deploy finishes.
			if (max <= cur + incommingCnt) {
				return;
			}
			incommingCnt++;
			HUVApproaching.EXECUTE();
			Invoke("Deploy", MonoSingletonUndying<Pref>.Inst.huv.approachingTime);
		}

		void Deploy() {
			PlayerStock playerStock = PlayerStock.Inst;
			Cell targetCell = playerStock.cell;
			if (null == targetCell) {
				// Every early exit from Deploy undoes the increment from PrepareDeploy. Without
				// that, the slot would stay reserved forever.
				incommingCnt--;
				return;
			}
			Vector3 pos = playerStock.gameObject.transform.position;
			float dist = MonoSingletonUndying<Pref>.Inst.huv.spawnDistance;
			Quaternion rot;
			CarStock.PositionInfo posInfo = new CarStock.PositionInfo();
			posInfo.Init();
			Vector3 newPos = targetCell.ParallelMove(pos, dist, ref posInfo, out rot);
			Cell newCell = targetCell;
			// The point spawnDistance ahead may lie past the player's cell, so the next chain is
			// walked until a cell whose surface contains it is found.
			while (null != newCell) {
				if (newCell.IsOnSurface(newPos, true))
					break;
				newCell = newCell.next;
			}
			if (null == newCell) {
				Evaluation.ASSERT(false);
				incommingCnt--;
				return;
			}
			GameObject huvObj = Capture(newPos, rot);
			if (null == huvObj) {
				incommingCnt--;
				return;
			}
			huvObj.SetParent(newCell.huvHolder);
			HUV huvComponent = huvObj.GetComponent<HUV>();
			HUVStock stock = huvComponent.stock;
			stock.posInfo.Init();
			stock.posInfo.shiftDist = 0.0f;
			// huvIndex starts at 1 and grows with each deployment. fleeAt marks lifeTime seconds
			// from now.
			stock.index = huvIndex++;
			stock.cell = newCell;
			stock.spawnAt = Time.time;
			stock.fleeAt = Time.time + MonoSingletonUndying<Pref>.Inst.huv.lifeTime;
			huvComponent.Open();

			Utility.SetActiveRecursive(huvObj, true);
			Utility.SetLayerRecursive(huvObj, MonoSingletonUndying<Layers>.Inst.HUVLayer);

			incommingCnt--;
			cur++;

			NPCVehicleSpawned spawned = NPCVehicleSpawned.Instance();
			spawned.isHUV = true;
			spawned.go = huvObj;
			spawned.Execute();
		}

		public void OnHUVPassCell(CarStock huvStock, Cell newCell) {
			if (null == newCell) {
				WithDraw(huvStock.gameObject);
				return;
			}

			// Nothing changes when the reported cell has the same index as the stored one.
			if (newCell.index == huvStock.cellIndex) {
				return;
			}

			GameObject huvObj = huvStock.gameObject;
			huvStock.cell = newCell;

			long playerCellIndex = PlayerStock.Inst.cellIndex;
			int uplimit = MonoSingletonUndying<Pref>.Inst.trafficCreation.withdarwDistFromPlayerCell;
			// After the move, the vehicle is withdrawn if it is behind the player's cell or more
			// than the withdrawal distance ahead. For example, with the player in cell 100 and a
			// limit of 5, cells 99 and 106 are withdrawn and cell 103 is kept.
			if (huvStock.cellIndex < playerCellIndex) {
				WithDraw(huvObj);
				return;
			}
			if (playerCellIndex + uplimit < huvStock.cellIndex) {
				WithDraw(huvObj);
				return;
			}
			huvObj.SetParent(huvStock.cell.huvHolder);
		}
	}
}
