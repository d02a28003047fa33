using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListEventStageReq, with message code 844.
	/// </summary>
	public class ListEventStageRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Stage> stage = new List<Stage>();

		public ListEventStageRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListEventStageRes>>.Inst.limit = 0;

			type = 844L;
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
			Singleton<SimplePool<ListEventStageRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListEventStageRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListEventStageRes), handler);
		}

		/// <summary>
		/// One event stage: the ListStageRes.Stage fields, then its nation, cost, support flag (non-zero),
		/// the stage to clear first, its quest, period (server milliseconds) and reward (gift JSON text).
		/// </summary>
		public class Stage
		{
			public string id;
			public long state;
			public string param;
			public long cdate;
			public string nationid;
			public string nationname;
			public long nationstate;
			public long difficulty;
			public long stamina;
			public long support;
			public string req_clear_id;
			public string questid;
			public long startdate;
			public long enddate;
			public long rewardtype;
			public string reward;

			public Stage()
			{
			}

			public void Init()
			{
				id = string.Empty;
				state = 0L;
				param = string.Empty;
				cdate = 0L;
				nationid = string.Empty;
				nationname = string.Empty;
				nationstate = 0L;
				difficulty = 0L;
				stamina = 0L;
				support = 0L;
				req_clear_id = string.Empty;
				questid = string.Empty;
				startdate = 0L;
				enddate = 0L;
				rewardtype = 0L;
				reward = string.Empty;
			}
		}
	}
}
