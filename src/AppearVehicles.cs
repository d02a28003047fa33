using System;

namespace RALNEZO
{
	/// <summary>
	/// A vehicle body has appeared, so its shadow can be built (CreateRenderShadow). The root and
	/// geometry are held weakly, so a pending event keeps no destroyed object alive.
	/// </summary>
	public class AppearVehicles : IEvent
	{
		public WeakReference gameObjRef;
		public WeakReference geomTxRef;
		public string prefabName;
		public bool isLobby;

		public AppearVehicles()
		{
		}

		public override void Init()
		{
			gameObjRef = null;
			geomTxRef = null;
			prefabName = string.Empty;
			isLobby = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<AppearVehicles>>.Inst.Release(this);
		}

		public static AppearVehicles Instance()
		{
			var e = Singleton<SimplePool<AppearVehicles>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(AppearVehicles), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(AppearVehicles), handler);
		}
	}
}
