namespace RALNEZO
{
	/// <summary>
	/// Reply to ResellItemReq, with message code 826: the item sold.
	/// </summary>
	public class ResellItemRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public Itemdel itemdel = new Itemdel();

		public ResellItemRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ResellItemRes>>.Inst.limit = 0;

			type = 826L;
			errorcode = 0L;
			context = 0L;
			if (itemdel != null)
			{
				itemdel.Init();
			}
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ResellItemRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ResellItemRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ResellItemRes), handler);
		}

		/// <summary>
		/// The item sold and how many pieces of it.
		/// </summary>
		public class Itemdel
		{
			public long gid;
			public long stack;

			public Itemdel()
			{
			}

			public void Init()
			{
				gid = 0L;
				stack = 0L;
			}
		}
	}
}
