using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ModifyMessageboxReq, with message code 864: what the message gave. A car with
	/// gid 0 and an empty item list mean none.
	/// </summary>
	public class ModifyMessageboxRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long cash;
		public long mito;
		public long stamina;
		public List<Item> item = new List<Item>();
		public Car car = new Car();

		public ModifyMessageboxRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ModifyMessageboxRes>>.Inst.limit = 0;

			type = 864L;
			errorcode = 0L;
			context = 0L;
			cash = 0L;
			mito = 0L;
			stamina = 0L;
			item.Clear();
			if (car != null)
			{
				car.Init();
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
			Singleton<SimplePool<ModifyMessageboxRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ModifyMessageboxRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ModifyMessageboxRes), handler);
		}

		/// <summary>
		/// An item given; gid 0 means a capacity expansion of stack slots.
		/// </summary>
		public class Item
		{
			public long gid;
			public string id;
			public long stack;
			public long upgrade;
			public long optionval;
			public long cargid;
			public long carslot;

			public Item()
			{
			}

			public void Init()
			{
				gid = 0L;
				id = string.Empty;
				stack = 0L;
				upgrade = 0L;
				optionval = 0L;
				cargid = 0L;
				carslot = 0L;
			}
		}

		/// <summary>
		/// A car given.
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
