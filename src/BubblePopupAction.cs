/*
 * Instance gives a reset pooled event, the sender fills action and the bubble fields, and Execute
 * notifies the handlers, then clears the event and returns it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Shows or hides the notification bubble of the lobby button whose action matches (new friend
	/// requests, new mail, finished missions).
	/// </summary>
	public class BubblePopupAction : IEvent
	{
		public Define.LobbyAction action;
		public Define.BubbleImageType imageType;
		public bool imageVisible;
		/// <summary>
		/// The count has its own flag, numberVisible, and the image has imageVisible; both reset to
		/// false, so a sender sets the flag for each part it means to show.
		/// </summary>
		public int number;
		public bool numberVisible;

		public BubblePopupAction()
		{
		}

		public override void Init()
		{
			// None for both enums is the reset state that every fresh or released event carries.
			action = Define.LobbyAction.None;
			imageType = Define.BubbleImageType.None;
			imageVisible = false;
			number = 0;
			numberVisible = false;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<BubblePopupAction>>.Inst.Release(this);
		}

		public static BubblePopupAction Instance()
		{
			var e = Singleton<SimplePool<BubblePopupAction>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(BubblePopupAction), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(BubblePopupAction), handler);
		}
	}
}
