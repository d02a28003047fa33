/*
 * Tells registered handlers which GameObject go was built for vehicle: a sender takes one from
 * Instance, sets both fields and calls Execute, which notifies, clears them and returns the event
 * to the pool.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A lobby view finished building the car model go for vehicle (ViewCar).
	/// </summary>
	public class CarModelCompleted : IEvent
	{
		public GameObject go;
		public IContent vehicle;

		public CarModelCompleted()
		{
		}

		public override void Init()
		{
			go = null;
			vehicle = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Clearing the fields first keeps a pooled instance from holding the model or content.
			Dispose();
			Singleton<SimplePool<CarModelCompleted>>.Inst.Release(this);
		}

		public static CarModelCompleted Instance()
		{
			var e = Singleton<SimplePool<CarModelCompleted>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(CarModelCompleted), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(CarModelCompleted), handler);
		}
	}
}
