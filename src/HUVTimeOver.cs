using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A HUV ran out of time; only the HUV whose object is huvObj reacts.
	/// </summary>
	public class HUVTimeOver : IEvent
	{
		public GameObject huvObj;

		public HUVTimeOver()
		{
		}

		public override void Init()
		{
			huvObj = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<HUVTimeOver>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HUVTimeOver), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVTimeOver), handler);
		}
	}
}
