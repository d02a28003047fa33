/*
 * A pooled event that announces which booster type is warming up: Instance takes one from the pool
 * and resets it, and Execute notifies the handlers added through Register, then resets it and
 * returns it to the pool, so handlers must not keep it.
 */
namespace RALNEZO
{
	/// <summary>
	/// A boost of the given type is warming up; gauge changes are locked until BoostStart.
	/// </summary>
	public class BoostWarmUp : IEvent
	{
		public Define.BoosterType type;

		public BoostWarmUp()
		{
		}

		public override void Init()
		{
			type = Define.BoosterType.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BoostWarmUp>>.Inst.Release(this);
		}

		public static BoostWarmUp Instance()
		{
			var e = Singleton<SimplePool<BoostWarmUp>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BoostWarmUp), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BoostWarmUp), handler);
		}
	}
}
