namespace RALNEZO
{
	/// <summary>
	/// The player started or stopped driving the wrong way (raised on each change).
	/// </summary>
	public class EnterReverseDrive : IEvent
	{
		public EnterReverseDrive()
		{
		}

		public override void Init()
		{
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EnterReverseDrive>>.Inst.Release(this);
		}

		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static EnterReverseDrive Instance()
		{
			var e = Singleton<SimplePool<EnterReverseDrive>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
