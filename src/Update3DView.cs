/*
 * A pooled event asking for the car preview to be drawn: Instance takes an object from the
 * SimplePool and resets it, the caller fills in the fields, and Execute hands it to the handlers
 * registered through Register, then resets it and returns it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Asks the preview camera to draw the car into uiTexture. once draws a single frame, fullscreen
	/// keeps drawing.
	/// </summary>
	public class Update3DView : IEvent
	{
		public bool fullscreen;
		public bool once;
		public Define.AbilityPage page;
		public UITexture uiTexture;

		public Update3DView()
		{
		}

		public override void Init()
		{
			fullscreen = false;
			once = false;
			page = Define.AbilityPage.None;
			uiTexture = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Reset right after Notify returns, so a handler that keeps the event finds the Init
			// defaults when it reads it later.
			Dispose();
			Singleton<SimplePool<Update3DView>>.Inst.Release(this);
		}

		public static Update3DView Instance()
		{
			var e = Singleton<SimplePool<Update3DView>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(Update3DView), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(Update3DView), handler);
		}
	}
}
