using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Decal rendering: CreateDecal asks DecalRenderTex to compose decalID for the vehicle flyweight
	/// iContent (active false only hides); SetActive shows or hides the renderer; DrawDecal hands
	/// back the filled decalRenTex.
	/// </summary>
	public class DecalInfoEvent : IEvent
	{
		public Define.DecalInfoAction action;
		public bool active;
		public string decalID;
		public IContent iContent;
		public Texture decalRenTex;

		public DecalInfoEvent()
		{
		}

		public override void Init()
		{
			action = Define.DecalInfoAction.None;
			active = false;
			decalID = string.Empty;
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
			Singleton<SimplePool<DecalInfoEvent>>.Inst.Release(this);
		}

		public static DecalInfoEvent Instance()
		{
			var e = Singleton<SimplePool<DecalInfoEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(DecalInfoEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(DecalInfoEvent), handler);
		}
	}
}
