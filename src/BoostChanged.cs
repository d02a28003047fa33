namespace RALNEZO
{
	/// <summary>
	/// The booster gauge changed: cur of max, rounded to whole units.
	/// </summary>
	public class BoostChanged : IEvent
	{
		public int cur;
		public int max;

		public BoostChanged()
		{
		}

		public override void Init()
		{
			cur = 0;
			max = 0;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BoostChanged>>.Inst.Release(this);
		}

		public static BoostChanged Instance()
		{
			var e = Singleton<SimplePool<BoostChanged>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
