using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to StartStageReq, with message code 846: the prices paid, the friend points left and
	/// the stacks of the items taken along.
	/// </summary>
	public class StartStageRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string id;
		public long price_mito;
		public long price_cash;
		public long friendpoint;
		public List<Item> item = new List<Item>();

		public StartStageRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<StartStageRes>>.Inst.limit = 0;

			type = 846L;
			errorcode = 0L;
			context = 0L;
			id = string.Empty;
			price_mito = 0L;
			price_cash = 0L;
			friendpoint = 0L;
			item.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<StartStageRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(StartStageRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(StartStageRes), handler);
		}

		/// <summary>
		/// An item taken along and its stack after the start.
		/// </summary>
		public class Item
		{
			public long gid;
			public long stack;

			public Item()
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
