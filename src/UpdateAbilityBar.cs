/*
 * Pooled event that asks ability bars to show a given content: the sender sets contents, iContent
 * and page and calls Execute; handlers are notified, then every field returns to None or null and
 * the object goes back to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Asks the ability bars of page to show iContent (a car, character or account).
	/// </summary>
	public class UpdateAbilityBar : IEvent
	{
		public Define.Contents contents;
		public IContent iContent;
		public Define.AbilityPage page;

		public UpdateAbilityBar()
		{
		}

		public override void Init()
		{
			contents = Define.Contents.None;
			iContent = null;
			// None is the reset value of page, so an event sent without setting it names no page.
			page = Define.AbilityPage.None;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<UpdateAbilityBar>>.Inst.Release(this);
		}

		public static UpdateAbilityBar Instance()
		{
			var e = Singleton<SimplePool<UpdateAbilityBar>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(UpdateAbilityBar), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(UpdateAbilityBar), handler);
		}
	}
}
