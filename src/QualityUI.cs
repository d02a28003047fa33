/*
 * Pooled event that toggles, raises or lowers the quality panel through three flags. Instance
 * takes an object from SimplePool with its flags cleared. After a flag is set, Execute notifies
 * EventManager handlers, clears the flags and returns the object to the pool, so it must not be
 * used afterwards.
 */
namespace RALNEZO
{
	public class QualityUI : IEvent
	{
		public bool toggle;
		public bool increase;
		public bool decrease;
		
		public override void Init()
		{
			toggle = false;
			increase = false;
			decrease = false;
		}
		
		public override void Dispose()
		{
			toggle = false;
			increase = false;
			decrease = false;
		}
		
		public override void Execute()
		{
			EventManager.Inst.Notify(this);
			Dispose();
			SimplePool<QualityUI>.Inst.Release(this);
		}
		
		/// <summary>
		/// Sends an event with every flag false, which QualitySetting.OnEvent passes over without
		/// action.
		/// </summary>
		public static void EXECUTE()
		{
			QualityUI ev = QualityUI.Instance();
			ev.Execute();
		}
		
		public static QualityUI Instance()
		{
			QualityUI ev = SimplePool<QualityUI>.Inst.Create();
			ev.Init();
			
			return ev;
		}
		
		public static void Register(EventManager.IHandler handler)
		{
			EventManager.Inst.Register(typeof(QualityUI), handler);
		}
		
		public static void Unregister(EventManager.IHandler handler)
		{
			EventManager.Inst.Unregister(typeof(QualityUI), handler);
		}
	}
}
