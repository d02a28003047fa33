/*
 * Passes a spawned NPC car, and whether it is a HUV, to registered handlers. A caller takes a
 * cleared instance from Instance, fills go and isHUV, then calls Execute. Execute notifies the
 * handlers and then hands the instance back to the pool.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// An NPC car (a HUV when isHUV) was placed on the track.
	/// </summary>
	public class NPCVehicleSpawned : IEvent
	{
		public GameObject go;
		public bool isHUV;

		public NPCVehicleSpawned()
		{
		}

		public override void Init()
		{
			go = null;
			isHUV = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			// Handlers must read go and isHUV during this call, because Dispose clears them right
			// after.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<NPCVehicleSpawned>>.Inst.Release(this);
		}

		public static NPCVehicleSpawned Instance()
		{
			var e = Singleton<SimplePool<NPCVehicleSpawned>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(NPCVehicleSpawned), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(NPCVehicleSpawned), handler);
		}
	}
}
