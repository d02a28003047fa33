/*
 * Pooled event for the character shop's previous and next buttons: Instance hands out a reset
 * object, the sender sets action, and Execute notifies the event manager, then resets and releases
 * it.
 */
namespace RALNEZO
{
	/// <summary>
	/// The previous or next button of the character shop.
	/// </summary>
	public class ShopCharEvent : IEvent
	{
		public Define.ShopCharAction action;

		public ShopCharEvent()
		{
		}

		public override void Init()
		{
			action = Define.ShopCharAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ShopCharEvent>>.Inst.Release(this);
		}

		public static ShopCharEvent Instance()
		{
			var e = Singleton<SimplePool<ShopCharEvent>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
