/*
 * Carries the value read back for datatag. Handlers added through Register get it when Execute
 * calls Notify. Right after that, Dispose reruns Init, which empties both strings and sets type
 * back to 882, and the object goes back to SimplePool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Reply to GetDataReq, with message code 882.
	/// </summary>
	public class GetDataRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public string datatag;
		public string datavalue;

		public GetDataRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GetDataRes>>.Inst.limit = 0;

			type = 882L;
			errorcode = 0L;
			context = 0L;
			datatag = string.Empty;
			datavalue = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Handlers must copy datatag and datavalue during Notify, because from here on both
			// are empty strings.
			Dispose();
			Singleton<SimplePool<GetDataRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GetDataRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GetDataRes), handler);
		}
	}
}
