namespace RALNEZO
{
	/// <summary>
	/// A button of the stage screens: opens or closes the world, nation and equipment pages.
	/// iStageInst is the chosen stage, natinID the chosen nation.
	/// </summary>
	public class StageButtonEvent : IEvent
	{
		public Define.StageAction action;
		public Content.Instance.IStage iStageInst;
		public string natinID;

		public StageButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.StageAction.None;
			iStageInst = null;
			natinID = string.Empty;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<StageButtonEvent>>.Inst.Release(this);
		}

		public static StageButtonEvent Instance()
		{
			var e = Singleton<SimplePool<StageButtonEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(StageButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(StageButtonEvent), handler);
		}
	}
}
