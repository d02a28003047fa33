/*
 * Reports a friend car's cell and CarStock through EventManager. Instance gives a cleared pooled
 * object, and Execute notifies with both references set, then nulls them and releases the object
 * to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A friend car entered a track cell. A null cell releases the friend.
	/// </summary>
	public class FriendPassCell : IEvent
	{
		public Cell cell;
		public CarStock stock;

		public FriendPassCell()
		{
		}

		public override void Init()
		{
			cell = null;
			stock = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose nulls cell and stock, so the pooled object holds no track or car references
			// after Notify.
			Dispose();
			Singleton<SimplePool<FriendPassCell>>.Inst.Release(this);
		}

		public static FriendPassCell Instance()
		{
			var e = Singleton<SimplePool<FriendPassCell>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FriendPassCell), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FriendPassCell), handler);
		}
	}
}
