namespace RALNEZO
{
	/// <summary>
	/// The viewed car is about to be replaced, so any rotation of it ends (ViewCar).
	/// </summary>
	public class CarRotationEvent : IEvent
	{
		public CarRotationEvent()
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
			Singleton<SimplePool<CarRotationEvent>>.Inst.Release(this);
		}

		public static CarRotationEvent Instance()
		{
			var e = Singleton<SimplePool<CarRotationEvent>>.Inst.Create();
			e.Init();
			return e;
		}
	}
}
