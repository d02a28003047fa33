/*
 * Routes trigger enter and exit events from this car's pivot to a handler chosen in Start from
 * carType. Each handler ignores colliders outside the gate layer, reads the Cell from the gate's
 * ICellGate component, and fills and executes that car type's pass-cell object, obtained through
 * Instance(). The player reacts to both entering and leaving; traffic, HUV and friend cars react
 * only on entering.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PivotController : MonoBehaviour
    {
        delegate void TriggerHandler(GameObject gateObj, bool isEntering);

        /// <summary>
        /// These tags are compared with a gate object's tag to tell entrance gates from exit gates.
        /// </summary>
        const string entranceGate = "EntranceGate";
        const string exitGate = "ExitGate";

        TriggerHandler triggerHandler;
        CarStock stock;

        public Define.Car carType;

		// Use this for initialization
		void Start()
		{
			// carType must be set to something other than None.
			Evaluation.ASSERT(!(Define.Car.None == carType));

			if (carType == Define.Car.Player)
			{
				triggerHandler = ProcessPlayerGateAction;
			}
			else if (carType == Define.Car.Traffic)
			{
				triggerHandler = ProcessTrafficGateAction;
			}
			else if(carType == Define.Car.HUV)
			{
				triggerHandler = ProcessHUVGateAction;
			}
			else
			{
				// Any car type other than Player, Traffic and HUV is handled as a friend car.
				triggerHandler = ProcessFriendGateAction;
			}

			// The CarStock is taken from the parent, so this component must sit on a direct child
			// of the car.
			stock = transform.parent.GetComponent<CarStock>();

			Evaluation.ASSERT(stock);
		}
		
		void OnTriggerEnter(Collider other)
        {
            if (null == triggerHandler)
                return;

            triggerHandler(other.gameObject, true);
		}

		void OnTriggerExit(Collider other)
		{
            if (null == triggerHandler)
                return;

            triggerHandler(other.gameObject, false);
		}

        void ProcessPlayerGateAction(GameObject gateObj, bool isEntering)
        {
            // The layer check runs first, so only gate colliders reach GetComponent<ICellGate>.
            if(gateObj.layer != MonoSingletonUndying<Layers>.Inst.gateLayer)
                return;

            // RALNEZO : 정식 기능 - 기존 맵 기능과 함께사용
            Cell cell = gateObj.GetComponent<ICellGate>().cell;


            // Only the player's handler passes isEntering and the gate object on, leaving the
            // player's pass-cell logic to decide what entering and leaving mean.
            PlayerPassCell impl = PlayerPassCell.Instance();
            impl.cell = cell;
            impl.gateObj = gateObj;
            impl.isEntering = isEntering;
            impl.Execute();
        }

        void ProcessTrafficGateAction(GameObject gateObj, bool isEntering)
        {
            if (gateObj.layer != MonoSingletonUndying<Layers>.Inst.gateLayer)
                return;

            // traffic은 진입에서만 진행한다.
            if (!isEntering)
                return;

            // True when this car's lane number is below the track's build-time lane count. The two
            // branches below swap which gate tag passes the gate's own cell.
            bool greaterThanMaxLane = stock.laneNum < MonoSingletonUndying<Pref>.Inst.track.buildtime.laneCount;

            Cell cell = gateObj.GetComponent<ICellGate>().cell;
            if (!greaterThanMaxLane)
            {
                if (entranceGate == gateObj.tag)
                {
                    TrafficPassCell impl = TrafficPassCell.Instance();
                    impl.stock = stock;
                    impl.cell = cell;
                    impl.Execute();

                }
                else if (exitGate == gateObj.tag)
                {
                    if (null != cell.next)
                        return;

                    TrafficPassCell impl = TrafficPassCell.Instance();
                    impl.stock = stock;
                    impl.cell = cell.next;
                    impl.Execute();
                }
            }
            else
            {
                if (exitGate == gateObj.tag)
                {
                    TrafficPassCell impl = TrafficPassCell.Instance();
                    impl.stock = stock;
                    impl.cell = cell;
                    impl.Execute();
                }
                else if (entranceGate == gateObj.tag)
                {
                    if (null != cell.prev)
                        return;

                    TrafficPassCell impl = TrafficPassCell.Instance();
                    impl.stock = stock;
                    impl.cell = cell.prev;
                    impl.Execute();

                }
            }
        }

        void ProcessHUVGateAction(GameObject gateObj, bool isEntering)
        {
            if (gateObj.layer != MonoSingletonUndying<Layers>.Inst.gateLayer)
                return;

            // HUV는 진입에서만 진행한다.
            if (!isEntering)
                return;

            Cell cell = gateObj.GetComponent<ICellGate>().cell;

            // HUV cars react only to entrance gates; exit gates are ignored.
            if (entranceGate == gateObj.tag)
            {
                HUVPassCell impl = HUVPassCell.Instance();
                impl.stock = stock;
                impl.cell = cell;
                impl.Execute();
            }
        }


        void ProcessFriendGateAction(GameObject gateObj, bool isEntering)
        {
            if (gateObj.layer != MonoSingletonUndying<Layers>.Inst.gateLayer)
                return;

            // Friend는 진입에서만 진행한다.
            if (!isEntering)
                return;

            Cell cell = gateObj.GetComponent<ICellGate>().cell;

            // Exit gates are ignored for friend cars but at the end of the road laid so far: a car
            // that has run ahead of it is told there is no next cell, as traffic is.
            if (entranceGate == gateObj.tag || null == cell.next)
            {
                FriendPassCell impl = FriendPassCell.Instance();
                impl.stock = stock;
                impl.cell = entranceGate == gateObj.tag ? cell : null;
                impl.Execute();
            }
        }
	}
}
