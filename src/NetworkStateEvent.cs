/*
 * Pooled event that carries a network state action and two nicknames to handlers registered for
 * its type with the EventManager singleton. Instance takes an object from the SimplePool singleton
 * and clears it with Init. The caller fills the fields and calls Execute, which notifies, clears
 * them again and releases the object back to the pool.
 */
namespace RALNEZO
{
    public class NetworkStateEvent : IEvent
    {
        public Define.NetworkStateAction action;
        public string nickName;
        public string friendNickname;

        public NetworkStateEvent()
        {
        }

        public override void Init()
        {
            action = Define.NetworkStateAction.None;
            nickName = string.Empty;
            friendNickname = string.Empty;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<NetworkStateEvent>>.Inst.Release(this);
        }

        /// <summary>
        /// Fires with action None and empty nicknames, since nothing can be set between Instance
        /// and Execute.
        /// </summary>
        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static NetworkStateEvent Instance()
        {
            var e = Singleton<SimplePool<NetworkStateEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(NetworkStateEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(NetworkStateEvent), handler);
        }
    }
}
