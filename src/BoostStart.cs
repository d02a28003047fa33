namespace RALNEZO
{
	/// <summary>
	/// A boost of the given type starts (after its warm-up, or at once for a skid rush).
	/// </summary>
	public class BoostStart : IEvent
	{
		public Define.BoosterType type;

		public BoostStart()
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
			Singleton<SimplePool<BoostStart>>.Inst.Release(this);
		}

		public static BoostStart Instance()
		{
			var e = Singleton<SimplePool<BoostStart>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BoostStart), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BoostStart), handler);
		}
	}
}
