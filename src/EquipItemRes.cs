using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to EquipItemReq, with message code 136: where each changed item now sits.
	/// </summary>
	public class EquipItemRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Item> item = new List<Item>();

		public EquipItemRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<EquipItemRes>>.Inst.limit = 0;

			type = 136L;
			errorcode = 0L;
			context = 0L;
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
			Singleton<SimplePool<EquipItemRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EquipItemRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EquipItemRes), handler);
		}

		/// <summary>
		/// An item and the car and slot it is on (cargid 0: none).
		/// </summary>
		public class Item
		{
			public long gid;
			public long cargid;
			public long carslot;

			public Item()
			{
			}

			public void Init()
			{
				gid = 0L;
				cargid = 0L;
				carslot = 0L;
			}
		}
	}
}
