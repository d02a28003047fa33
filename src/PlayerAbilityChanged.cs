/*
 * Pooled event carrying an ability and an added flag, delivered by the EventManager singleton to
 * handlers registered for its type.
 */
namespace RALNEZO
{
    public class PlayerAbilityChanged : IEvent
    {
        public bool added;
        public IAbility ability;

        public PlayerAbilityChanged()
        {
        }

        /// <summary>
        /// added resets to true, not false, so a sender must clear it explicitly to send false.
        /// </summary>
        public override void Init()
        {
            added = true;
            ability = null;
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// Dispose drops the ability reference before the pool gets the object back, so the pooled
        /// object does not hold the last ability.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerAbilityChanged>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerAbilityChanged Instance()
        {
            var e = Singleton<SimplePool<PlayerAbilityChanged>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerAbilityChanged), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerAbilityChanged), handler);
        }
    }
}
