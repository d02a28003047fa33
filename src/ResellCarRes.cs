namespace RALNEZO
{
	/// <summary>
	/// Reply to ResellCarReq, with message code 822: the mito paid for the car and the car removed.
	/// </summary>
	public class ResellCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long mito;
		public Cardel cardel = new Cardel();

		public ResellCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ResellCarRes>>.Inst.limit = 0;

			type = 822L;
			errorcode = 0L;
			context = 0L;
			mito = 0L;
			if (cardel != null)
			{
				cardel.Init();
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
			Singleton<SimplePool<ResellCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ResellCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ResellCarRes), handler);
		}

		/// <summary>
		/// The car removed from the garage.
		/// </summary>
		public class Cardel
		{
			public long gid;

			public Cardel()
			{
			}

			public void Init()
			{
				gid = 0L;
			}
		}
	}
}
