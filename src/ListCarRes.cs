using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListCarReq, with message code 172: every owned car.
	/// </summary>
	public class ListCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Car> car = new List<Car>();

		public ListCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListCarRes>>.Inst.limit = 0;

			type = 172L;
			errorcode = 0L;
			context = 0L;
			car.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListCarRes), handler);
		}

		/// <summary>
		/// One owned car: its unique gid, table id and level.
		/// </summary>
		public class Car
		{
			public long gid;
			public string id;
			public long level;

			public Car()
			{
			}

			public void Init()
			{
				gid = 0L;
				id = string.Empty;
				level = 0L;
			}
		}
	}
}
