using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to NoticePageReq, with message code 872.
	/// </summary>
	public class NoticePageRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Noticearray> noticearray = new List<Noticearray>();

		public NoticePageRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<NoticePageRes>>.Inst.limit = 0;

			type = 872L;
			errorcode = 0L;
			context = 0L;
			noticearray.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<NoticePageRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(NoticePageRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(NoticePageRes), handler);
		}

		/// <summary>
		/// One notice; noticetype 1 is an event.
		/// </summary>
		public class Noticearray
		{
			public long noticetype;
			public string title;
			public string text;
			public string url;

			public Noticearray()
			{
			}

			public void Init()
			{
				noticetype = 0L;
				title = string.Empty;
				text = string.Empty;
				url = string.Empty;
			}
		}
	}
}
