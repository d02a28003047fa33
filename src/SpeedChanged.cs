/*
 * Pooled event that reports the current and maximum speed to registered handlers; Instance gives
 * an object with both speeds at zero, and the sender fills them and calls Execute.
 */
namespace RALNEZO
{
	/// <summary>
	/// The player's speed changed, in km/h. maxKM includes the booster's extra speed.
	/// </summary>
	public class SpeedChanged : IEvent
	{
		public float curKM;
		public float maxKM;

		public SpeedChanged()
		{
		}

		public override void Init()
		{
			curKM = 0f;
			maxKM = 0f;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose zeroes both speeds before the release, so the sender cannot read the speeds
			// back after Execute.
			Dispose();
			Singleton<SimplePool<SpeedChanged>>.Inst.Release(this);
		}

		public static SpeedChanged Instance()
		{
			var e = Singleton<SimplePool<SpeedChanged>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(SpeedChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(SpeedChanged), handler);
		}
	}
}
