/*
 * A pooled event for a hit on a HUV: the sender fills the hit points, the HUV object and the two
 * flags on the object from Instance, then calls Execute, which notifies handlers registered for
 * HUVHitpointChanged and then resets every field.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A HUV was hit. happenByPlayer tells whether the player car hit it.
	/// </summary>
	public class HUVHitpointChanged : IEvent
	{
		public int curHP;
		public int maxHP;
		public bool happenByPlayer;
		public GameObject huvObj;
		public bool isInBooster;

		public HUVHitpointChanged()
		{
		}

		public override void Init()
		{
			curHP = 0;
			maxHP = 0;
			happenByPlayer = false;
			huvObj = null;
			isInBooster = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// The reset follows Notify, so handlers must read or copy curHP, maxHP and huvObj
			// during the call, not keep the event.
			Dispose();
			Singleton<SimplePool<HUVHitpointChanged>>.Inst.Release(this);
		}

		public static HUVHitpointChanged Instance()
		{
			var e = Singleton<SimplePool<HUVHitpointChanged>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(HUVHitpointChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(HUVHitpointChanged), handler);
		}
	}
}
