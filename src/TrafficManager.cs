/*
 * Pools traffic cars and places them on the track cells ahead of the player, then takes them back
 * when they fall behind or get too far ahead. On Awake the manager becomes the single instance and
 * starts a warm-up through Loading. In the warm-up, PrepareWarmUp queues each body geometry
 * poolCountPerEach times, and each Load call builds one inactive car under the manager's own
 * transform, which acts as the pool. DcStart starts two repeating timers: CheckPlayerMove, and a
 * direct Deploy. Deploy walks popDistance ahead along the cell chain, picks a lane position that
 * no other vehicle overlaps, takes a car from the pool through Capture and parents it under that
 * cell's trafficHolder. Cell-deallocation and cell-pass events reach OnEvent and return cars to
 * the pool through WithDraw, and instCount tracks how many cars are out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	public class TrafficManager : DCIngameMonoFast, EventManager.IHandler
	{
		/// <summary>
		/// Car shell prefab, assigned in OnStartLoad; every car built from it gets a separate body
		/// geometry through Traffic.SetGeomBody.
		/// </summary>
		private GameObject prefab;
		/// <summary>
		/// Body geometries to choose from, read from the TrafficList prefab in PrepareWarmUp;
		/// Capture also picks from it at random when the pool is empty.
		/// </summary>
		private VehicleList bodyGeoms;		

		public GameObject leftLight;
		public GameObject rightLight;
		
		/// <summary>
		/// Queue of geometries still to build during warm-up; its count is handed to Loading before
		/// any car is built, and Load sets it to null once it is drained.
		/// </summary>
		private List<GameObject> warmupList = new List<GameObject>(32);
		/// <summary>
		/// Pooled copies built per geometry: with 5 geometries the warm-up builds 5 × 3 = 15 cars.
		/// </summary>
		private int poolCountPerEach = 3;
		
		/// <summary>
		/// Grows by one on each deploy and never goes back; it feeds stock.index and the object
		/// name.
		/// </summary>
		private uint trafficIndex;
		
		/// <summary>
		/// Player TotalMoved value at the last deploy that CheckPlayerMove started and that
		/// succeeded.
		/// </summary>
		private double prevMoved;
		
		// FOR INSTANTIATION
		private Transform tx;
		
		/// <summary>
		/// Traffic, player, HUV and friend layers combined in DcStart; Deploy will not spawn where
		/// anything on these layers is within 3 units.
		/// </summary>
		private LayerMask collMask;
		
		/// <summary>
		/// Cars currently deployed: Deploy adds one and WithDraw removes one, and Deploy stops at
		/// the trafficCount limit.
		/// </summary>
		private uint instCount = 0;
		
		//////////////////////////////////////////////////////////////////////////
		// DC_SINGLETON : DON'T TOUCH!!
		//////////////////////////////////////////////////////////////////////////
		public static TrafficManager Inst = null;
		
		//////////////////////////////////////////////////////////////////////////
		// Warm-Up
		//////////////////////////////////////////////////////////////////////////
		private void OpenFactory()
		{
			// Must run first, since loading.count below is read from the list that PrepareWarmUp
			// fills.
			PrepareWarmUp();

			Loading loading = Loading.Instance();
			loading.cat = Loading.Cat.Ingame;
			loading.step = Loading.Step.Regist;
			loading.count = warmupList.Count;
			// Load instantiates prefab, so it relies on OnStartLoad having assigned prefab and the
			// headlight objects.
			loading.onStart = OnStartLoad;
			loading.loader = Load;
			loading.Execute();
		}

		/// Get trafficCar actor
		private GameObject Capture(Vector3 pos, Quaternion rot)
		{
			//////////////////////////////////////////////////////////////////////////
			// Search behind
			//////////////////////////////////////////////////////////////////////////
			if( 0 != tx.childCount )
			{
				// Any child of the manager's transform is a pooled, inactive car, because deployed
				// cars are moved under a cell's holder. A reused car keeps whatever geometry it
				// was built with, and it stays inactive here until Deploy turns it on.
				int i = UnityEngine.Random.Range( 0, tx.childCount );
				Transform child = tx.GetChild( i );
				child.position = pos;
				child.rotation = rot;
				return child.gameObject;
			}

			//////////////////////////////////////////////////////////////////////////
			// Mismatched count than prewarm-count
			//////////////////////////////////////////////////////////////////////////
			GameObject trafficObj = Instantiate( prefab, pos, rot ) as GameObject;
			Traffic traffic = trafficObj.GetComponent<Traffic>();
			
			int rand = UnityEngine.Random.Range( 0, bodyGeoms.arr.Length );
			GameObject geom = bodyGeoms.arr[ rand ];
			GameObject inst = Instantiate( geom, pos, rot ) as GameObject;
			traffic.SetGeomBody( inst, geom.name );

			// SET DIFFERENT SKIN
			CarVisualSetting.Inst.OnCreation( Define.Car.Traffic, trafficObj );
			
			return trafficObj;
		}

		private void Release(GameObject car)
		{
			// Parenting under the manager transform is what puts a car back in the pool that
			// Capture draws from.
			Evaluation.ASSERT(null != tx);
			car.SetParent( tx );
		}


		private void PrepareWarmUp()
		{
			GameObject vehiclelist = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(
				ABType.Prefab_Vehicle, "prefab/Vehicle/TrafficList.prefab");
			bodyGeoms = vehiclelist.GetComponent<VehicleList>();
			Evaluation.ASSERT( bodyGeoms );
			Evaluation.ASSERT( bodyGeoms.arr.Length );

			// Any null entry in the vehicle list trips the assert.
			foreach( GameObject each in bodyGeoms.arr ) {
				if( null == each ) {
					Evaluation.ASSERT( each );
				}
			}

			// Copies are appended grouped by geometry, for example A,A,A,B,B,B, so Load builds
			// them in that order.
			foreach( GameObject each in bodyGeoms.arr ) {
				for( int ix=0; ix < poolCountPerEach; ++ix ) {
					warmupList.Add( each );
				}
			}
		}

		private void OnStartLoad()
		{
			leftLight = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System, "Prefab/System/Headlight_L.prefab");
			rightLight = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System, "Prefab/System/Headlight_R.prefab");
			prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System, "Prefab/System/TrafficCar.prefab");

			Evaluation.ASSERT(leftLight);
			Evaluation.ASSERT(rightLight);
			Evaluation.ASSERT(prefab);
		}

		/// <summary>
		/// One Loading step: it takes the first queued geometry, builds a hidden pooled car and
		/// returns 1; once the queue is empty it returns 0 and drops the list.
		/// </summary>
		int Load()
		{
			if(warmupList.Count == 0)
			{
				warmupList = null;
				return 0;
			}
			GameObject geom = warmupList[0];
			warmupList.RemoveAt(0);

			GameObject trafficObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			Traffic traffic = trafficObj.GetComponent<Traffic>();
			GameObject inst = Instantiate( geom, Vector3.zero, Quaternion.identity ) as GameObject;
			traffic.SetGeomBody( inst, geom.name );
			
			// SET DIFFERENT SKIN
			CarVisualSetting.Inst.OnCreation( Define.Car.Traffic, trafficObj );
			
			// Deactivated before it goes into the pool, so pooled cars stay hidden until Deploy
			// activates them.
			trafficObj.SetActive( false );
			Release( trafficObj );

			return 1;
		}

		//////////////////////////////////////////////////////////////////////////
		// Global Property
		//////////////////////////////////////////////////////////////////////////
		public uint CurTrafficCount { get { return instCount; } }

		//////////////////////////////////////////////////////////////////////////
		// MonoBehaviour
		//////////////////////////////////////////////////////////////////////////
		void Awake()
		{
			// Only one manager may exist; OnDestroy clears Inst again.
			Evaluation.ASSERT( null == Inst );
			Inst = this;
			// Cached before OpenFactory because Load and Release parent cars under it.
			tx = gameObject.transform;
			
			OpenFactory();
		}		
		
		void OnDestroy()
		{
			Inst = null;
		}
		
		protected override void DcStart()
		{
			collMask = MonoSingletonUndying<Layers>.Inst.trafficMask 
						| MonoSingletonUndying<Layers>.Inst.playerMask
						| MonoSingletonUndying<Layers>.Inst.HUVMask
						| MonoSingletonUndying<Layers>.Inst.friendMask;
			
			// CheckPlayerMove runs every checkInterval seconds; Deploy runs on its own as well,
			// every second after a 5-second delay, without the distance and chance gates.
			InvokeRepeating( "CheckPlayerMove", 0.0f, MonoSingletonUndying<Pref>.Inst.trafficCreation.checkInterval );
			InvokeRepeating( "Deploy", 5.0f, 1.0f );
			
			ValidateTrack();
		}
		
		void OnEnable()
		{
			// This manager only receives the two cell events while it is enabled.
			PreCellDeallocation.Register( this );
			TrafficPassCell.Register( this );
		}
		
		void OnDisable()
		{
			PreCellDeallocation.Unregister( this );
			TrafficPassCell.Unregister( this );
		}		
		
		/// <summary>
		/// Warns when the pre-combined cells cannot reach the spawn distance. For example, minimum
		/// track length 50 × 4 cells = 200 is less than a popDistance of 250, and then Deploy can
		/// run off the end of the cell chain and fail.
		/// </summary>
		void ValidateTrack()
		{
			GameObject cellFactory = GameObject.FindWithTag( "SYS_CellFactory" );
			CellFactory fac = cellFactory.GetComponent<CellFactory>();
			Evaluation.ASSERT( fac );
			
			float minTrackLen = fac.minTranckLength;
			int cellCount = MonoSingletonUndying<Pref>.Inst.cellCombine.preCombineCount;
			float allCellTrack = minTrackLen * cellCount;
			if( allCellTrack < MonoSingletonUndying<Pref>.Inst.trafficCreation.popDistance )
			{
				Dev.Log.Warning( "Too short track for traffic!!" );
			}
		}
		
		//////////////////////////////////////////////////////////////////////////
		// EventManager.IHandler
		//////////////////////////////////////////////////////////////////////////
		public void OnEvent(IEvent iEvent)
		{
			// Matches the exact runtime type, so a subclass of either event falls through to the
			// assert.
			System.Type type = iEvent.GetType();
			if( typeof(PreCellDeallocation) == type )
			{
				PreCellDeallocation deloc = iEvent as PreCellDeallocation;
				OnPreCellWithdraw( deloc.cell );
			}
			else if( typeof( TrafficPassCell ) == type )
			{
				TrafficPassCell pass = iEvent as TrafficPassCell;
				OnTrafficPassCell( pass.stock, pass.cell );
			}
			else
			{
				Evaluation.ASSERT( false );
			}
		}
		
		public void OnPreCellWithdraw(Cell cell)
		{
			Transform hold = cell.trafficHolder;
			// Reads child 0 on each pass because WithDraw moves that child to the pool, which
			// lowers childCount until the loop ends.
			while( 0 != hold.childCount )
			{
				WithDraw( hold.GetChild(0).gameObject );
			}
			hold.DetachChildren();
		}
		
		/// 플레이어 셀과 트래픽의 셀 차이를 계산해서 다음을 수행:
		/// 1) 플레이어 셀보다 뒤에 있는 트래픽은 회수
		/// 2) 플레이어 전방 일정 거리인 셀까지만 traffic을 holding. 아니면 회수
		public void OnTrafficPassCell( CarStock trafficStock, Cell newCell )
		{
			// A car with no next cell is taken back at once.
			if( null == newCell ) {
				WithDraw( trafficStock.gameObject );
				return;
			}
			// Read before the cell is reassigned, so the distance checks below use the car's
			// previous cell index. For example, with the player in cell 10 and a withdraw distance
			// of 3, a car coming from cell 9 or cell 14 is withdrawn, and one from cells 10–13 is
			// moved under the new cell's holder.
			float trafficCellNum = trafficStock.cellIndex;
			if( newCell.index == trafficCellNum ) {
				return;
			}
			
			GameObject trafficObj = trafficStock.gameObject;
			trafficStock.cell = newCell;
			
			long playerCellIndex = PlayerStock.Inst.cellIndex;
			int removeDist = MonoSingletonUndying<Pref>.Inst.trafficCreation.withdarwDistFromPlayerCell;
			if( trafficCellNum < playerCellIndex ) {
				WithDraw( trafficObj );
			} else if( playerCellIndex + removeDist < trafficCellNum ) {
				WithDraw( trafficObj );
			} else {
				trafficObj.SetParent( trafficStock.cell.trafficHolder );
			}			
		}


		/// <summary>
		/// Spawns only after the player has moved popOnMove since the last spawn from here, and
		/// then only on a percentage roll. The roll is 0–99 and passes when it is at most
		/// popChance, so a popChance of 30 passes on 31 of 100 rolls. prevMoved moves forward only
		/// when Deploy succeeds, so a failed attempt is retried on the next tick.
		/// </summary>
		private void CheckPlayerMove()
		{
			PlayerStock me = PlayerStock.Inst;
			double moved = me.TotalMoved - prevMoved;
			if( moved < MonoSingletonUndying<Pref>.Inst.trafficCreation.popOnMove ) {
				return;
			}
			
			int chance = UnityEngine.Random.Range( 0, 100 );
			if( MonoSingletonUndying<Pref>.Inst.trafficCreation.popChance < chance ) {
				return;
			}
			if( false == Deploy() ) {
				return;
			}
			prevMoved = me.TotalMoved;
		}

		/// <summary>
		/// Takes any deployed car back: notifies its Traffic component, hides it, returns it to the
		/// pool and lowers the live count.
		/// </summary>
		public void WithDraw(GameObject trafficObj)
		{
			Traffic traffic = trafficObj.GetComponent<Traffic>();
			traffic.OnWithdraw();
			trafficObj.SetActive( false );
			Release( trafficObj );
			--instCount;
		}

		private bool Deploy()
		{
			if( false == MonoSingletonUndying<Pref>.Inst.debug.enableTraffic ) {
				return false;
			}
			
			int maxCount = MonoSingletonUndying<Pref>.Inst.trafficCreation.trafficCount;
			if( maxCount <= instCount ) {
				return false;
			}
			
			// CHOOSE CELL AND Z-POSITION
			float interval = MonoSingletonUndying<Pref>.Inst.trafficCreation.popDistance;
			
			PlayerStock player = PlayerStock.Inst;
			float accumDist = 0.0f;			
			Cell next = player.cell.next;
			// Sums the lengths of the cells after the player's cell until the total reaches
			// popDistance, then keeps the offset inside that cell. For example, with interval 100
			// and lengths 40, 30 and 50: 40, then 70, then 70+50 ≥ 100, so the third cell is
			// chosen with offset 100 − 70 = 30.
			while( null != next ) {
				float dist = next.track.lengthAbs;
				if( interval <= accumDist + dist ) {
					accumDist = interval - accumDist;
					break;
				}
				accumDist += dist;
				next = next.next;
			}
						
			// The chain ran out before reaching popDistance.
			if( null == next ) {
				Dev.Log.Warning( "Failed!" );
				return false;
			}

			int laneIndex;
			Quaternion rot;
			float shiftDist;
			Vector3 randPos = Utility.CalcRandomVehicleTransform( next, accumDist, out rot, out laneIndex, out shiftDist );
			// A height above 1 triggers a debug break and one new random pick.
			if( 1.0f < randPos.y ) { Dev.Break();
				randPos = Utility.CalcRandomVehicleTransform( next, accumDist, out rot, out laneIndex, out shiftDist );
			}
			
			// Skips this spawn when any vehicle or player is within 3 units of the chosen point.
			if( Physics.CheckSphere( randPos, 3.0f, collMask ) ) {
				return false;
			}

			GameObject trafficObj = Capture( randPos, rot );
			Traffic traffic = trafficObj.GetComponent<Traffic>();
			TrafficStock stock = trafficObj.GetComponent<TrafficStock>();
			// Resets position state that a car reused from the pool still carries from its last
			// run.
			stock.posInfo.Init();
			stock.posInfo.shiftDist = shiftDist;
			stock.index = trafficIndex++;
			stock.cellIndex = next.index;
			stock.laneNum = laneIndex;
			
			int laneCount = MonoSingletonUndying<Pref>.Inst.track.buildtime.laneCount;
			// Lane indices below the configured lane count are marked as driving in reverse.
			stock.reverseDrive = ( laneIndex < laneCount );

			trafficObj.gameObject.name = string.Format( "traffic_{0} cell_{1} lane {2}"
			                                     , stock.index, next.index, laneIndex );
			// Parenting under the cell's holder lets OnPreCellWithdraw recover the car when that
			// cell goes away.
			trafficObj.SetParent( next.trafficHolder );
			
			Utility.SetLayerRecursive( trafficObj, MonoSingletonUndying<Layers>.Inst.trafficLayer );
			++instCount;

			// Activated only after its stock and layer are set, and before OnDeploy is called.
			trafficObj.SetActive(true);
			traffic.OnDeploy();

			return true;
		}
	}
}
