using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListStageReq, with message code 842.
	/// </summary>
	public class ListStageRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Stage> stage = new List<Stage>();

		public ListStageRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListStageRes>>.Inst.limit = 0;

			type = 842L;
			errorcode = 0L;
			context = 0L;
			stage.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListStageRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListStageRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListStageRes), handler);
		}

		/// <summary>
		/// One stage: state is the server's stage state, cdate when it was cleared.
		/// </summary>
		public class Stage
		{
			public string id;
			public long state;
			public string param;
			public long cdate;

			public Stage()
			{
			}

			public void Init()
			{
				id = string.Empty;
				state = 0L;
				param = string.Empty;
				cdate = 0L;
			}
		}
	}
}
