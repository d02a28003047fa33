namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of EventWorldList: a nation of the event world map.
	/// </summary>
	public class EventNation : INation
	{
		public static EventNationPool POOL { get { return EventNationPool.Inst; } }

		public override void Link()
		{
		}
	}
}
