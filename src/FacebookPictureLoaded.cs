using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A Facebook profile picture is ready. Every widget gets it and keeps the texture only when id
	/// matches its own Facebook id.
	/// </summary>
	public class FacebookPictureLoaded : IEvent
	{
		public string id;
		public Texture2D texture;

		public FacebookPictureLoaded()
		{
		}

		public override void Init()
		{
			id = string.Empty;
			texture = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<FacebookPictureLoaded>>.Inst.Release(this);
		}

		public static FacebookPictureLoaded Instance()
		{
			var e = Singleton<SimplePool<FacebookPictureLoaded>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(FacebookPictureLoaded), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(FacebookPictureLoaded), handler);
		}
	}
}
