using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to ListCharacterReq, with message code 162: every owned character.
	/// </summary>
	public class ListCharacterRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Character> character = new List<Character>();

		public ListCharacterRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<ListCharacterRes>>.Inst.limit = 0;

			type = 162L;
			errorcode = 0L;
			context = 0L;
			character.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ListCharacterRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ListCharacterRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ListCharacterRes), handler);
		}

		/// <summary>
		/// One owned character: its table id, level and total experience.
		/// </summary>
		public class Character
		{
			public string id;
			public long level;
			public long exp;

			public Character()
			{
			}

			public void Init()
			{
				id = string.Empty;
				level = 0L;
				exp = 0L;
			}
		}
	}
}
