using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A drift corner is close ahead: startPos is where it begins, distance how far it is from
	/// playerPos, toRight the side it turns to.
	/// </summary>
	public class YouCanDrift : IEvent
	{
		public bool can;
		public float distance;
		public Vector3 playerPos;
		public Vector3 startPos;
		public bool toRight;

		public YouCanDrift()
		{
		}

		public override void Init()
		{
			can = false;
			distance = 0f;
			playerPos = Vector3.zero;
			startPos = Vector3.zero;
			toRight = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<YouCanDrift>>.Inst.Release(this);
		}

		public static YouCanDrift Instance()
		{
			var e = Singleton<SimplePool<YouCanDrift>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(YouCanDrift), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(YouCanDrift), handler);
		}
	}
}
