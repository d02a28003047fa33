namespace RALNEZO
{
	/// <summary>
	/// A ranking list, with message code 892. Only its Ranking rows are used (to build other
	/// accounts, their characters and their ranks).
	/// </summary>
	public class RankingRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;

		public RankingRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<RankingRes>>.Inst.limit = 0;

			type = 892L;
			errorcode = 0L;
			context = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<RankingRes>>.Inst.Release(this);
		}

		/// <summary>
		/// One row of a ranking: the player, their character, their score and their rank.
		/// </summary>
		public class Ranking
		{
			public long UserNo;
			public string nickname;
			public string facebookid;
			public string charid;
			public long charlevel;
			public long score;
			public long rank;

			public Ranking()
			{
			}

			public void Init()
			{
				UserNo = 0L;
				nickname = string.Empty;
				facebookid = string.Empty;
				charid = string.Empty;
				charlevel = 0L;
				score = 0L;
				rank = 0L;
			}
		}
	}
}
