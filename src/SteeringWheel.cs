/*
 * Pooled event that passes one steering input to registered handlers: Instance returns an object
 * with input set to None, the sender sets input and calls Execute, which notifies handlers and
 * then resets and releases the object.
 */
namespace RALNEZO
{
	/// <summary>
	/// Steering input from the on-screen wheel or the debug buttons.
	/// </summary>
	public class SteeringWheel : IEvent
	{
		public Define.UserInput input;

		public SteeringWheel()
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
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<SteeringWheel>>.Inst.Release(this);
		}

		public static SteeringWheel Instance()
		{
			var e = Singleton<SimplePool<SteeringWheel>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SteeringWheel), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SteeringWheel), handler);
		}
	}
}
