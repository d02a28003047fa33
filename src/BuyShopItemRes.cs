using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to BuyShopItemReq, with message code 140: the items gained and the items used up.
	/// </summary>
	public class BuyShopItemRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Item> item = new List<Item>();
		public List<Itemdel> itemdel = new List<Itemdel>();

		public BuyShopItemRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyShopItemRes>>.Inst.limit = 0;

			type = 140L;
			errorcode = 0L;
			context = 0L;
			item.Clear();
			itemdel.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BuyShopItemRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BuyShopItemRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BuyShopItemRes), handler);
		}

		/// <summary>
		/// A bought item (or a space expansion, whose stack is the added room).
		/// </summary>
		public class Item
		{
			public long gid;
			public string id;
			public long stack;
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
				optionval = 0L;
				cargid = 0L;
				carslot = 0L;
			}
		}

		/// <summary>
		/// An item removed by the purchase.
		/// </summary>
		public class Itemdel
		{
			public long gid;

			public Itemdel()
			{
			}

			public void Init()
			{
				gid = 0L;
			}
		}
	}
}
