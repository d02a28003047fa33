using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Decal icon rendering: CreateDecal asks DecalRenderTexIcon to compose decalID of car carID
	/// (iContent is its vehicle flyweight; active false only hides); DrawDecal hands back the
	/// filled decalRenTex.
	/// </summary>
	public class DecalIconInfoEvent : IEvent
	{
		public Define.DecalInfoAction action;
		public bool active;
		public string decalID;
		public string carID;
		public IContent iContent;
		public Texture decalRenTex;

		public DecalIconInfoEvent()
		{
		}

		public override void Init()
		{
			action = Define.DecalInfoAction.None;
			active = false;
			decalID = string.Empty;
			carID = string.Empty;
			iContent = null;
			decalRenTex = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<DecalIconInfoEvent>>.Inst.Release(this);
		}

		public static DecalIconInfoEvent Instance()
		{
			var e = Singleton<SimplePool<DecalIconInfoEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(DecalIconInfoEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(DecalIconInfoEvent), handler);
		}
	}
}
