/*
 * Pooled collision event that applies speed penalties to the player and then notifies handlers
 * registered for its type. Execute compares the layer of col with the guard-rail, traffic and HUV
 * layers from the Layers singleton. It changes PlayerStock speed and calls the combo and booster
 * controllers before Notify, so handlers see the speed already adjusted.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerCollision : IEvent
    {
        public bool drift = false;
        public bool boost = false;
        public bool collision = false;
        public GameObject col = null;
        public Define.ColState colState = Define.ColState.None;

        public PlayerCollision()
        {
        }

        public override void Init()
        {
            drift = false;
            boost = false;
            collision = false;
            col = null;
            colState = Define.ColState.None;
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// col must be assigned before Execute, since its layer is read before anything else.
        /// </summary>
        public override void Execute()
        {
            int guardRailLayer = MonoSingletonUndying<Layers>.Inst.guardRailLayer;
            int trafficLayer = MonoSingletonUndying<Layers>.Inst.trafficLayer;
            int huvLayer = MonoSingletonUndying<Layers>.Inst.HUVLayer;

            int colLayer = col.gameObject.layer;

            // Penalties apply only when not drifting and when PlayerAbilityWrapper.IsExist reports
            // neither a Shield nor a SkidRush ability; otherwise the event is only forwarded.
            if (drift == false && !PlayerAbilityWrapper.IsExist(Ability.Type.Shield) && !PlayerAbilityWrapper.IsExist(Ability.Type.SkidRush))
            {
                if (colState == Define.ColState.Enter)
                {
                    //require minus speed on enter.
                    if (guardRailLayer == colLayer || trafficLayer == colLayer)
                    {
                        // Enter on a guard rail or traffic: speed 100 becomes 80,
                        // ComboController.Reset is called, and BoosterController.Lose gets the
                        // loseOnCrash value from Pref.
                        PlayerStock.Inst.curSpeed *= 0.8f;
                        ComboController.Inst.Reset();
                        BoosterController.Inst.Lose(MonoSingletonUndying<Pref>.Inst.interAct.boosterCharge.loseOnCrash);
                    }
                }
                else if (colState == Define.ColState.Stay)
                {
                    //require minus speed on collider
                    if (trafficLayer == colLayer || huvLayer == colLayer)
                    {
                        // Stay on traffic or HUV subtracts 10 per second: at deltaTime 0.02, speed
                        // 100 becomes 99.8. Other states and layers change nothing.
                        PlayerStock.Inst.curSpeed -= 10f * Time.deltaTime;
                    }
                }
            }

            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerCollision>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerCollision Instance()
        {
            var e = Singleton<SimplePool<PlayerCollision>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerCollision), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerCollision), handler);
        }
    }
}
