/*
 * Pooled event carrying a JObject and a packet type to handlers registered for its type; Execute
 * checks the type, notifies through the EventManager singleton, then resets the fields and returns
 * the object to its SimplePool.
 */
using Newtonsoft.Json.Linq;

namespace RALNEZO
{
    public class SendPacketEvent : IEvent
    {
        public JObject          json;
        public int type;
        
        public SendPacketEvent()
        {
        }

        public override void Init()
        {
            json = null;
            type = -1;
        }

        public override void Dispose()
        {
            Init();
        }

        public override void Execute()
        {
            // Init sets type to -1, so a sender must assign a type before Execute; EXECUTE alone
            // reaches this line with -1, where the asserted condition is false.
            Evaluation.ASSERT( type != -1 );
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<SendPacketEvent>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static SendPacketEvent Instance()
        {
            var e = Singleton<SimplePool<SendPacketEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(SendPacketEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(SendPacketEvent), handler);
        }
    }
}
