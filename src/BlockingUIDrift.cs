/*
 * Instance hands out a reset pooled event, the sender sets isBlock, and Execute notifies the
 * handlers, then resets the event and returns it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The tutorial blocks (isBlock) or frees the drift buttons of the race UI.
	/// </summary>
	public class BlockingUIDrift : IEvent
	{
		public bool isBlock;

		public BlockingUIDrift()
		{
		}

		public override void Init()
		{
			// False is the reset value, so a sender that wants to block must set isBlock after
			// Instance and before Execute.
			isBlock = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BlockingUIDrift>>.Inst.Release(this);
		}

		public static BlockingUIDrift Instance()
		{
			var e = Singleton<SimplePool<BlockingUIDrift>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BlockingUIDrift), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BlockingUIDrift), handler);
		}
	}
}
