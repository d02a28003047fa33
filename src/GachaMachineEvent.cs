/*
 * Carries one gacha machine action and its arguments through EventManager. A caller fills action,
 * plus the fields that action uses, on an object from Instance. Execute notifies, then resets
 * every field before returning the object to the pool: strings to empty, numbers to 0 and
 * references to null.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Gacha machine buttons, cameras, animation and popups. gachaName names the machine an
	/// animation event is meant for; the other fields carry what each action needs.
	/// </summary>
	public class GachaMachineEvent : IEvent
	{
		public Define.GachaMachineAction action;
		public GameObject buttonGuard;
		public string capsule;
		public string coin;
		public int count;
		public string gachaName;
		public string id;
		public int level;
		public string mitoRenewTime;
		public UITexture uiTexture;

		public GachaMachineEvent()
		{
		}

		public override void Init()
		{
			// Fields an action leaves unset keep these values, so handlers see empty strings, 0
			// and null rather than leftovers from an earlier action on a reused object.
			action = Define.GachaMachineAction.None;
			buttonGuard = null;
			capsule = string.Empty;
			coin = string.Empty;
			count = 0;
			gachaName = string.Empty;
			id = string.Empty;
			level = 0;
			mitoRenewTime = string.Empty;
			uiTexture = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GachaMachineEvent>>.Inst.Release(this);
		}

		public static GachaMachineEvent Instance()
		{
			var e = Singleton<SimplePool<GachaMachineEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GachaMachineEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GachaMachineEvent), handler);
		}
	}
}
