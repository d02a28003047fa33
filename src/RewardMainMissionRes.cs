using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to RewardMainMissionReq, with message code 858: the mito, cash and items given.
	/// </summary>
	public class RewardMainMissionRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long rewardmito;
		public long rewardcash;
		public List<Rewarditem> rewarditem = new List<Rewarditem>();

		public RewardMainMissionRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RewardMainMissionRes>>.Inst.limit = 0;

			type = 858L;
			errorcode = 0L;
			context = 0L;
			rewardmito = 0L;
			rewardcash = 0L;
			rewarditem.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RewardMainMissionRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(RewardMainMissionRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(RewardMainMissionRes), handler);
		}

		/// <summary>
		/// An item given, as the owned item it becomes.
		/// </summary>
		public class Rewarditem
		{
			public long gid;
			public string id;
			public long stack;
			public long upgrade;
			public long optionval;
			public long cargid;
			public long carslot;

			public Rewarditem()
			{
			}

			public void Init()
			{
				gid = 0L;
				id = string.Empty;
				stack = 0L;
				upgrade = 0L;
				optionval = 0L;
				cargid = 0L;
				carslot = 0L;
			}
		}
	}
}
