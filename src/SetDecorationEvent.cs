/*
 * Pooled event carrying a decoration action, a vehicle GID and four item attribute objects
 * (booster, decal, light, paint) to handlers registered for its type through the EventManager
 * singleton.
 */
namespace RALNEZO
{
    public class SetDecorationEvent : IEvent
    {
        public Define.SetDecorationAction action;
        public long vehicleGID;
        /// <summary>
        /// Attribute references are nulled on Init and Dispose, so a sender sets only those it
        /// needs and handlers find the rest null.
        /// </summary>
        public Content.Flyweight.ItemAttrib.Booster attribBoost;
        public Content.Flyweight.ItemAttrib.Decal   attribDecal;
        public Content.Flyweight.ItemAttrib.Light   attribLight;
        public Content.Flyweight.ItemAttrib.Paint   attribPaint;

        public SetDecorationEvent()
        {
        }

        public override void Init()
        {
            action = Define.SetDecorationAction.None;
            vehicleGID = 0L;
            attribBoost = null;
            attribDecal = null;
            attribLight = null;
            attribPaint = null;
        }

        public override void Dispose()
        {
            Init();
        }

        /// <summary>
        /// After Notify returns, Dispose resets action to None, vehicleGID to 0 and all four
        /// attributes to null before the pool gets the object back.
        /// </summary>
        public override void Execute()
        {
            Singleton<EventManager>.Inst.Notify(this);

            Dispose();
            Singleton<SimplePool<SetDecorationEvent>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static SetDecorationEvent Instance()
        {
            var e = Singleton<SimplePool<SetDecorationEvent>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(SetDecorationEvent), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(SetDecorationEvent), handler);
        }
    }
}
