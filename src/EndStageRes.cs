using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to EndStageReq, with message code 208: the record as the server counts it and the
	/// reward.
	/// </summary>
	public class EndStageRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public Result result = new Result();
		public Reward reward = new Reward();

		public EndStageRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<EndStageRes>>.Inst.limit = 0;

			type = 208L;
			errorcode = 0L;
			context = 0L;
			if (result != null)
			{
				result.Init();
			}
			if (reward != null)
			{
				reward.Init();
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
			Singleton<SimplePool<EndStageRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EndStageRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EndStageRes), handler);
		}

		/// <summary>
		/// The record; bestpoint is the stage best, questsuccess 1 when the quest was met.
		/// </summary>
		public class Result
		{
			public long point;
			public long bestpoint;
			public long distance;
			public long huvkillcnt;
			public long crashcnt;
			public long driftcntperfect;
			public long driftcntgood;
			public long driftcntbad;
			public long questsuccess;
			public long bonuspoint;

			public Result()
			{
			}

			public void Init()
			{
				point = 0L;
				bestpoint = 0L;
				distance = 0L;
				huvkillcnt = 0L;
				crashcnt = 0L;
				driftcntperfect = 0L;
				driftcntgood = 0L;
				driftcntbad = 0L;
				questsuccess = 0L;
				bonuspoint = 0L;
			}
		}

		/// <summary>
		/// Currency and experience earned, and the boxes opened.
		/// </summary>
		public class Reward
		{
			public long mito;
			public long cash;
			public long exp;
			public List<Boxreward> boxreward = new List<Boxreward>();

			public Reward()
			{
			}

			public void Init()
			{
				mito = 0L;
				cash = 0L;
				exp = 0L;
				boxreward.Clear();
			}
		}

		/// <summary>
		/// One box: type "item", "car", "cash" or "mito"; result_id the item or car id; prop_etc a
		/// car's level as text.
		/// </summary>
		public class Boxreward
		{
			public string type;
			public string result_id;
			public long count;
			public string prop_etc;

			public Boxreward()
			{
			}

			public void Init()
			{
				type = string.Empty;
				result_id = string.Empty;
				count = 0L;
				prop_etc = string.Empty;
			}
		}
	}
}
