/*
 * Pooled event carrying one ability reference to handlers registered for its type; Execute
 * notifies through the EventManager singleton, then nulls the reference and releases the object to
 * its SimplePool.
 */
namespace RALNEZO
{
    public class PlayerAbilityExecuted : IEvent
    {
        public IAbility ability;

        public PlayerAbilityExecuted()
        {
        }

        public override void Init()
        {
            ability = null;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<PlayerAbilityExecuted>>.Inst.Release(this);
        }

        /// <summary>
        /// Sends a null ability because Instance has just run Init, so handlers for this type
        /// should expect null when it is fired this way.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerAbilityExecuted Instance()
        {
            var e = Singleton<SimplePool<PlayerAbilityExecuted>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerAbilityExecuted), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerAbilityExecuted), handler);
        }
    }
}
