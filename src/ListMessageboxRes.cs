using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListMessageboxReq, with message code 862: every message.
	/// </summary>
	public class ListMessageboxRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Msg> msg = new List<Msg>();

		public ListMessageboxRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListMessageboxRes>>.Inst.limit = 0;

			type = 862L;
			errorcode = 0L;
			context = 0L;
			msg.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListMessageboxRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListMessageboxRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListMessageboxRes), handler);
		}

		/// <summary>
		/// One message; itemparam is the attached gift as JSON text.
		/// </summary>
		public class Msg
		{
			public long gid;
			public long senderuserno;
			public string sendername;
			public long cdate;
			public long msgtype;
			public string msgtext;
			public long msgstate;
			public string itemparam;

			public Msg()
			{
			}

			public void Init()
			{
				gid = 0L;
				senderuserno = 0L;
				sendername = string.Empty;
				cdate = 0L;
				msgtype = 0L;
				msgtext = string.Empty;
				msgstate = 0L;
				itemparam = string.Empty;
			}
		}
	}
}
