/*
 * Reply packet, code 854, carrying the daily missions: Deserialize2 takes one from the pool, Init
 * resets it and the JSON fills it; Execute hands it to the handlers registered for this type, then
 * resets it and returns it to the pool.
 */
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListDailyMissionReq, with message code 854.
	/// </summary>
	public class ListDailyMissionRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		/// <summary>
		/// Init clears this list rather than replacing it, so a handler that keeps a reference to
		/// it finds it empty after Execute.
		/// </summary>
		public List<Missions> missions = new List<Missions>();

		public ListDailyMissionRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListDailyMissionRes>>.Inst.limit = 0;

			type = 854L;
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

			// Handlers must copy what they need during Notify, because every field is reset right
			// after.
			Dispose();
			Singleton<SimplePool<ListDailyMissionRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListDailyMissionRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListDailyMissionRes), handler);
		}

		/// <summary>
		/// One daily mission of day dayid.
		/// </summary>
		public class Missions
		{
			public string missionid;
			public long curvalue;
			public long endvalue;
			public long dayid;
			public long endtime;

			public Missions()
			{
			}

			public void Init()
			{
				missionid = string.Empty;
				curvalue = 0L;
				endvalue = 0L;
				dayid = 0L;
				endtime = 0L;
			}
		}
	}
}
