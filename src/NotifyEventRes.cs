namespace RALNEZO
{
	/// <summary>
	/// A push from the server, with message code 856 (no request). eventtype is a
	/// Define.NotifyEventType; nparam, sparam and text are its arguments.
	/// </summary>
	public class NotifyEventRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long eventtype;
		public long nparam;
		public string sparam;
		public string text;

		public NotifyEventRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<NotifyEventRes>>.Inst.limit = 0;

			type = 856L;
			errorcode = 0L;
			context = 0L;
			eventtype = 0L;
			nparam = 0L;
			sparam = string.Empty;
			text = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<NotifyEventRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(NotifyEventRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(NotifyEventRes), handler);
		}
	}
}
