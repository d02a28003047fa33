/*
 * Pooled event carrying one drift judgement or input: Instance returns an event with input reset
 * to None, the caller sets input, and Execute notifies the handlers and then returns it to the
 * pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player's drift judgement or input (bad, normal, perfect drift, ...).
	/// </summary>
	public class DriftInput : IEvent
	{
		public Define.UserInput input;

		public DriftInput()
		{
		}

		public override void Init()
		{
			input = Define.UserInput.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			// Handlers run in registration order; one that an earlier handler unregisters during
			// this call is skipped.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<DriftInput>>.Inst.Release(this);
		}

		public static DriftInput Instance()
		{
			var e = Singleton<SimplePool<DriftInput>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(DriftInput), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(DriftInput), handler);
		}
	}
}
