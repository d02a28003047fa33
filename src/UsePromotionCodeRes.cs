namespace RALNEZO
{
	/// <summary>
	/// Reply to UsePromotionCodeReq, with message code 874. msgstr is the text to show; the
	/// reward goes to the message box.
	/// </summary>
	public class UsePromotionCodeRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string msgstr;

		public UsePromotionCodeRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<UsePromotionCodeRes>>.Inst.limit = 0;

			type = 874L;
			errorcode = 0L;
			context = 0L;
			msgstr = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UsePromotionCodeRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(UsePromotionCodeRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(UsePromotionCodeRes), handler);
		}
	}
}
