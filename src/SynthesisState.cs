/*
 * Pooled event telling registered handlers that a car synthesis started or ended, with action
 * saying which; Execute notifies handlers, then resets action to None and returns the object to
 * the pool, so it must not be used afterwards.
 */
namespace RALNEZO
{
	/// <summary>
	/// A car synthesis started or ended.
	/// </summary>
	public class SynthesisState : IEvent
	{
		public Define.GarageAction action;

		public SynthesisState()
		{
		}

		public override void Init()
		{
			action = Define.GarageAction.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SynthesisState>>.Inst.Release(this);
		}

		public static SynthesisState Instance()
		{
			var e = Singleton<SimplePool<SynthesisState>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SynthesisState), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SynthesisState), handler);
		}
	}
}
