using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Starts the stage id with the helper friend friendhelp (0 for none) and the usable items
	/// item, with message code 845. Its reply is StartStageRes.
	/// </summary>
	public class StartStageReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long friendhelp;
		public string id;
		public List<string> item = new List<string>();

		public StartStageReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<StartStageReq>>.Inst.limit = 0;

			type = 845L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			friendhelp = 0L;
			id = string.Empty;
			item = new List<string>();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<StartStageReq>>.Inst.Release(this);
		}

		public static StartStageReq Instance()
		{
			var e = Singleton<SimplePool<StartStageReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
