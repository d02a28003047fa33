using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to BuyFriendPointItemReq, with message code 142: the gift.
	/// </summary>
	public class BuyFriendPointItemRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Item> item = new List<Item>();

		public BuyFriendPointItemRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<BuyFriendPointItemRes>>.Inst.limit = 0;

			type = 142L;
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
			Singleton<SimplePool<BuyFriendPointItemRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BuyFriendPointItemRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BuyFriendPointItemRes), handler);
		}

		/// <summary>
		/// One gift as JSON text: {"rewardtype":0..4, ...} (0 stamina, 1 item, 2 car, 3 mito, 4 cash).
		/// </summary>
		public class Item
		{
			public string rewardstr;

			public Item()
			{
			}

			public void Init()
			{
				rewardstr = string.Empty;
			}
		}
	}
}
