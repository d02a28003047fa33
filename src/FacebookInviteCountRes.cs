using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to FacebookInviteCountReq, with message code 710: the number of invites and the five
	/// reward tiers.
	/// </summary>
	public class FacebookInviteCountRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public long cnt;
		public List<Rewarded> rewarded = new List<Rewarded>();

		public FacebookInviteCountRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FacebookInviteCountRes>>.Inst.limit = 0;

			type = 710L;
			errorcode = 0L;
			context = 0L;
			cnt = 0L;
			rewarded.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FacebookInviteCountRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FacebookInviteCountRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FacebookInviteCountRes), handler);
		}

		/// <summary>
		/// One tier: the count it needs, its gift as JSON text, and state 1 once claimed.
		/// </summary>
		public class Rewarded
		{
			public long id_cnt;
			public string rewardstr;
			public long state;

			public Rewarded()
			{
			}

			public void Init()
			{
				id_cnt = 0L;
				rewardstr = string.Empty;
				state = 0L;
			}
		}
	}
}
