namespace RALNEZO
{
	/// <summary>
	/// Loading request and progress event. A DoStart or Regist adds a loader node to the worker of
	/// its category in LoadingCon (DoStart also starts every worker); the workers send Starting,
	/// Finished0 and Finished1 for their category.
	/// </summary>
	public class Loading : IEvent
	{
		/// <summary>
		/// Worker categories, loaded in this order. The effect categories load with the worker of
		/// their scene: LoadingCon holds one worker for each of the first six only.
		/// </summary>
		public enum Cat
		{
			Table = 0,
			Login,
			Lobby,
			StageList,
			Ingame,
			Common,

			FX_INGAME = Ingame,
			LOAD_INGAME_EFFECT = Ingame,
			FX_UI_MIDDLE = Common,
			LOAD_OUTGAME_EFFECT = Common,
		}

		public enum Step
		{
			None = 0,
			DoStart,	// adds a node and starts loading every category
			Regist,		// adds a node, loaded at the next DoStart
			Starting,	// a worker with nodes begins
			Finished0,	// a worker is done: first round of callbacks
			Finished1,	// a worker is done: second round of callbacks
		}

		public Cat cat;
		public Step step;
		/// <summary>
		/// Units of progress the loader reports in all; the loader is called until they are used up.
		/// </summary>
		public int count;
		public Delegator.INT loader;
		public Delegator.VOID linker;
		public Delegator.VOID onStart;
		public Delegator.VOID onEnd;
		public Delegator.LoadingStep onComplete;
		public bool progressBar;

		public Loading()
		{
		}

		public override void Init()
		{
			cat = Cat.Table;
			step = Step.None;
			count = 0;
			loader = null;
			linker = null;
			onStart = null;
			onEnd = null;
			onComplete = null;
			progressBar = false;
			trigger = null;
		}

		public override void Dispose()
		{
			// Drops the delegates so a pooled instance keeps nothing alive.
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<Loading>>.Inst.Release(this);
		}

		public static Loading Instance()
		{
			var e = Singleton<SimplePool<Loading>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(Loading), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(Loading), handler);
		}
	}
}
