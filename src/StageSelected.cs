using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// The player confirmed a stage on the equipment page. raceBuddyNo is the helper friend
	/// (0 for none) and items the ids of the usable items taken along.
	/// </summary>
	public class StageSelected : IEvent
	{
		public Content.Instance.IStage iStageInst;
		public List<string> items = new List<string>();
		public long raceBuddyNo;

		public StageSelected()
		{
		}

		public override void Init()
		{
			iStageInst = null;
			items.Clear();
			raceBuddyNo = 0L;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<StageSelected>>.Inst.Release(this);
		}

		public static StageSelected Instance()
		{
			var e = Singleton<SimplePool<StageSelected>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(StageSelected), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(StageSelected), handler);
		}
	}
}
