namespace RALNEZO
{
	/// <summary>
	/// A piece of game content changed (usually because a response packet arrived): which kind,
	/// the content itself and the packet that caused it. Sent by Proxy.NotifyContentChanged.
	/// </summary>
	public class ContentChanged : IEvent
	{
		public Define.Contents contents;
		public IContent iContent;
		public IEvent triggerPacket;

		public ContentChanged()
		{
		}

		public override void Init()
		{
			contents = Define.Contents.None;
			iContent = null;
			triggerPacket = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ContentChanged>>.Inst.Release(this);
		}

		public static ContentChanged Instance()
		{
			var e = Singleton<SimplePool<ContentChanged>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ContentChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ContentChanged), handler);
		}
	}
}
