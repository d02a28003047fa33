/*
 * Pooled event with no data that signals the end of the player's drift; EXECUTE takes one from the
 * pool and sends it at once.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player's drift has ended (MoveController).
	/// </summary>
	public class EndDrift : IEvent
	{
		public EndDrift()
		{
		}

		public override void Init()
		{
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<EndDrift>>.Inst.Release(this);
		}

		/// <summary>
		/// Shorthand for Instance then Execute; the event is back in the pool before this returns.
		/// </summary>
		public static void EXECUTE()
		{
			var e = Instance();
			e.Execute();
		}

		public static EndDrift Instance()
		{
			var e = Singleton<SimplePool<EndDrift>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(EndDrift), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(EndDrift), handler);
		}
	}
}
