using System;

namespace RALNEZO
{
	/// <summary>
	/// A car got a new body. The root and geometry are held weakly, so a pending event keeps no
	/// destroyed object alive.
	/// </summary>
	public class ChangeCarBody : IEvent
	{
		public WeakReference gameObjRef;
		public WeakReference geomTxRef;

		public ChangeCarBody()
		{
		}

		public override void Init()
		{
			gameObjRef = null;
			geomTxRef = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ChangeCarBody>>.Inst.Release(this);
		}

		public static ChangeCarBody Instance()
		{
			var e = Singleton<SimplePool<ChangeCarBody>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ChangeCarBody), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ChangeCarBody), handler);
		}
	}
}
