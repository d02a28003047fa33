using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to FindNicknameReq, with message code 152: the matching players.
	/// </summary>
	public class FindNicknameRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<User> user = new List<User>();

		public FindNicknameRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<FindNicknameRes>>.Inst.limit = 0;

			type = 152L;
			errorcode = 0L;
			context = 0L;
			user.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FindNicknameRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FindNicknameRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FindNicknameRes), handler);
		}

		/// <summary>
		/// One matching player; charid and charlevel are the player's current character.
		/// </summary>
		public class User
		{
			public long UserNo;
			public string nickname;
			public long LastDate;
			public string facebookid;
			public string charid;
			public long charlevel;

			public User()
			{
			}

			public void Init()
			{
				UserNo = 0L;
				nickname = string.Empty;
				LastDate = 0L;
				facebookid = string.Empty;
				charid = string.Empty;
				charlevel = 0L;
			}
		}
	}
}
