/*
 * Pooled event carrying a packet type and its parsed Newtonsoft JObject to handlers registered for
 * its type; Execute notifies through the EventManager singleton, then resets type to -1 and drops
 * the JObject.
 */
using Newtonsoft.Json.Linq;

namespace RALNEZO
{
    public class RecvPacketEvent : IEvent
    {
        /// <summary>
        /// -1 is the value at construction and after every Init and Dispose, so handlers see it
        /// whenever no type was set.
        /// </summary>
        public int      type = -1;

        public JObject  json;

        public RecvPacketEvent()
        {
        }

        public override void Init()
        {
            type = -1;
            json = null;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<RecvPacketEvent>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static RecvPacketEvent Instance()
        {
            var e = Singleton<SimplePool<RecvPacketEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(RecvPacketEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(RecvPacketEvent), handler);
        }
    }
}
