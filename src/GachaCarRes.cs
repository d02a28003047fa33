using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to GachaCarReq, with message code 178: the cars and items drawn.
	/// </summary>
	public class GachaCarRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long gachatype;
		public List<Newcar> newcar = new List<Newcar>();
		public List<Newitem> newitem = new List<Newitem>();

		public GachaCarRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GachaCarRes>>.Inst.limit = 0;

			type = 178L;
			errorcode = 0L;
			context = 0L;
			gachatype = 0L;
			newcar.Clear();
			newitem.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GachaCarRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GachaCarRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GachaCarRes), handler);
		}

		/// <summary>
		/// A car drawn.
		/// </summary>
		public class Newcar
		{
			public long gid;
			public string id;
			public long level;

			public Newcar()
			{
			}

			public void Init()
			{
				gid = 0L;
				id = string.Empty;
				level = 0L;
			}
		}

		/// <summary>
		/// An item drawn.
		/// </summary>
		public class Newitem
		{
			public long gid;
			public string id;
			public long stack;

			public Newitem()
			{
			}

			public void Init()
			{
				gid = 0L;
				id = string.Empty;
				stack = 0L;
			}
		}
	}
}
