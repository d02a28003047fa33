/*
 * Sends fuel levels every frame through a reused pooled object rather than a new one each time.
 * The caller fills both current and max pairs and warning on an object from Instance. Execute
 * notifies, then zeroes the fields and returns the object to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Fuel levels, raised every frame while racing. warning is set while fuel is low.
	/// </summary>
	public class FuelChanged : IEvent
	{
		public float mainCurrent;
		public float mainMax;
		public float subCurrent;
		public float subMax;
		public bool warning;

		public FuelChanged()
		{
		}

		public override void Init()
		{
			mainCurrent = 0f;
			mainMax = 0f;
			subCurrent = 0f;
			subMax = 0f;
			warning = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// After this line all five fields are zero or false, so handlers must copy values
			// during Notify rather than keep the object.
			Dispose();
			Singleton<SimplePool<FuelChanged>>.Inst.Release(this);
		}

		public static FuelChanged Instance()
		{
			var e = Singleton<SimplePool<FuelChanged>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FuelChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FuelChanged), handler);
		}
	}
}
