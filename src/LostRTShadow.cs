using System;

namespace RALNEZO
{
	/// <summary>
	/// A car lost its render-texture shadow and needs a new one. The references are weak so the
	/// event does not keep the car alive.
	/// </summary>
	public class LostRTShadow : IEvent
	{
		public WeakReference gameObjRef;
		public WeakReference geomTxRef;
		public string prefabName;

		public LostRTShadow()
		{
		}

		public override void Init()
		{
			gameObjRef = null;
			geomTxRef = null;
			prefabName = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<LostRTShadow>>.Inst.Release(this);
		}

		public static LostRTShadow Instance()
		{
			var e = Singleton<SimplePool<LostRTShadow>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(LostRTShadow), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(LostRTShadow), handler);
		}
	}
}
