namespace RALNEZO
{
	/// <summary>
	/// Developer console traffic: consoleType says what happened; for CommandInput, command is the
	/// command word and args its arguments (null or empty when none).
	/// </summary>
	public class ConsoleEvent : IEvent
	{
		public Define.ConsoleAction consoleType;
		public string command;
		public string[] args;

		public ConsoleEvent()
		{
		}

		public override void Init()
		{
			consoleType = Define.ConsoleAction.None;
			command = string.Empty;
			args = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ConsoleEvent>>.Inst.Release(this);
		}

		public static ConsoleEvent Instance()
		{
			var e = Singleton<SimplePool<ConsoleEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ConsoleEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ConsoleEvent), handler);
		}
	}
}
