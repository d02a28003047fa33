namespace RALNEZO
{
	/// <summary>
	/// Puts the item gid on slot carslot of the car cargid (cargid 0 takes it off), with message
	/// code 135. Its reply is EquipItemRes.
	/// </summary>
	public class EquipItemReq : IEvent
	{
		public long type;
		public long context;
		public string userid;
		public long sessionid;
		public long gid;
		public long cargid;
		public long carslot;

		public EquipItemReq()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<EquipItemReq>>.Inst.limit = 0;

			type = 135L;
			context = 0L;
			userid = string.Empty;
			sessionid = 0L;
			gid = 0L;
			cargid = 0L;
			carslot = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EquipItemReq>>.Inst.Release(this);
		}

		public static EquipItemReq Instance()
		{
			var e = Singleton<SimplePool<EquipItemReq>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
