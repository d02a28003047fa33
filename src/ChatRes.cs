namespace RALNEZO
{
	/// <summary>
	/// Chat notice from the server, with message code 404.
	/// </summary>
	public class ChatRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string nickname;
		public string chattext;

		public ChatRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ChatRes>>.Inst.limit = 0;

			type = 404L;
			errorcode = 0L;
			context = 0L;
			nickname = string.Empty;
			chattext = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ChatRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ChatRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ChatRes), handler);
		}
	}
}
