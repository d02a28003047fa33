namespace RALNEZO
{
	/// <summary>
	/// Reports the decoration a car has now, one attribute per action, so the shop can restore it
	/// after a preview. Unused slots stay null.
	/// </summary>
	public class GetDecorationEvent : IEvent
	{
		public Define.GetDecorationAction action;
		public Content.Flyweight.ItemAttrib.Booster attribBoost;
		public Content.Flyweight.ItemAttrib.Decal attribDecal;
		public Content.Flyweight.ItemAttrib.Light attribLight;
		public Content.Flyweight.ItemAttrib.Paint attribPaint;

		public GetDecorationEvent()
		{
		}

		public override void Init()
		{
			action = Define.GetDecorationAction.None;
			attribBoost = null;
			attribDecal = null;
			attribLight = null;
			attribPaint = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GetDecorationEvent>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GetDecorationEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GetDecorationEvent), handler);
		}
	}
}
