/*
 * Carries one step of the bundle download: Instance gives a reset pooled event, the sender fills
 * the fields, and Execute notifies the handlers, then clears the event and returns it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// Asset-bundle download flow (ABManager): NeedDownload asks the player, Start lets the download
	/// begin, Downloading reports pack curCount of totalCount at curProgress (0..1).
	/// </summary>
	public class AssetBundleDownloadState : IEvent
	{
		public ABManager.State action;
		public int totalCount;
		public int curCount;
		public float curProgress;
		public int curBytes;

		public AssetBundleDownloadState()
		{
		}

		public override void Init()
		{
			// Dispose also runs this, so a new event and a released one both start at None with
			// zero counts and progress.
			action = ABManager.State.None;
			totalCount = 0;
			curCount = 0;
			curProgress = 0.0f;
			curBytes = 0;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			// Dispose runs before Release, so the pool never holds an event with stale counts, and
			// the fields are cleared once Notify returns.
			Dispose();
			Singleton<SimplePool<AssetBundleDownloadState>>.Inst.Release(this);
		}

		public static AssetBundleDownloadState Instance()
		{
			var e = Singleton<SimplePool<AssetBundleDownloadState>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(AssetBundleDownloadState), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(AssetBundleDownloadState), handler);
		}
	}
}
