namespace RALNEZO
{
	/// <summary>
	/// A change on the option panel. value is the new volume (0 to 1) for the SFXVolume and
	/// BGMVolume actions.
	/// </summary>
	public class OptionButtonEvent : IEvent
	{
		public Define.OptionAction action;
		public float value;

		public OptionButtonEvent()
		{
		}

		public override void Init()
		{
			action = Define.OptionAction.None;
			value = 0f;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<OptionButtonEvent>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(OptionButtonEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(OptionButtonEvent), handler);
		}
	}
}
