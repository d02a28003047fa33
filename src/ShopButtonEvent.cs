/*
 * Carries one shop button press: a sender takes an object from the pool with Instance, sets action
 * and calls Execute, which notifies the registered handlers, resets action to None and releases
 * the object to the pool, so it must not be touched afterwards.
 */
namespace RALNEZO
{
	/// <summary>
	/// A shop button: opens a shop tab or closes the shop panel.
	/// </summary>
	public class ShopButtonEvent : IEvent
	{
		public Define.ShopAction action;

		public ShopButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.ShopAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ShopButtonEvent>>.Inst.Release(this);
		}

		public static ShopButtonEvent Instance()
		{
			var e = Singleton<SimplePool<ShopButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ShopButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ShopButtonEvent), handler);
		}
	}
}
