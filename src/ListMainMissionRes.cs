using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListMainMissionReq, with message code 852.
	/// </summary>
	public class ListMainMissionRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Missions> missions = new List<Missions>();

		public ListMainMissionRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListMainMissionRes>>.Inst.limit = 0;

			type = 852L;
			errorcode = 0L;
			context = 0L;
			missions.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListMainMissionRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListMainMissionRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListMainMissionRes), handler);
		}

		/// <summary>
		/// One main mission; rewarded is 1 once its reward was taken.
		/// </summary>
		public class Missions
		{
			public string missionid;
			public long curvalue;
			public long endvalue;
			public long rewarded;

			public Missions()
			{
			}

			public void Init()
			{
				missionid = string.Empty;
				curvalue = 0L;
				endvalue = 0L;
				rewarded = 0L;
			}
		}
	}
}
