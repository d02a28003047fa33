/*
 * Tells the friend screens which button was pressed. The caller sets action on an object from
 * Instance, and Execute passes it to EventManager.Notify, then resets action to None and returns
 * the object to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A button on the friend screens; each panel reacts to the action it handles.
	/// </summary>
	public class FriendEvent : IEvent
	{
		public Define.FriendAction action;

		public FriendEvent()
		{
		}

		public override void Init()
		{
			// None is the cleared state, so a released or newly taken object carries no stale
			// action.
			action = Define.FriendAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FriendEvent>>.Inst.Release(this);
		}

		public static FriendEvent Instance()
		{
			var e = Singleton<SimplePool<FriendEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FriendEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FriendEvent), handler);
		}
	}
}
