namespace RALNEZO
{
	/// <summary>
	/// A shop or inventory item was picked on page. iContent is the shop product or the owned item.
	/// </summary>
	public class TradeEvent : IEvent
	{
		public Define.TradeAction action;
		public IContent iContent;
		public Define.AbilityPage page;

		public TradeEvent()
		{
		}

		public override void Init()
		{
			action = Define.TradeAction.None;
			iContent = null;
			page = Define.AbilityPage.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<TradeEvent>>.Inst.Release(this);
		}

		public static TradeEvent Instance()
		{
			var e = Singleton<SimplePool<TradeEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(TradeEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(TradeEvent), handler);
		}
	}
}
