namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// One row of EventStageList: how an event stage's race is built. The event's period, cost,
	/// reward and nation come from the server (Instance.EventStage.Stock).
	/// </summary>
	public class EventStage : IStage
	{
		public static EventStagePool POOL { get { return EventStagePool.Inst; } }

		#region Overrides

		/// <summary>
		/// isEvent is set before the base load, as NormalStage does for a regular stage.
		/// </summary>
		public override void Load( CSVRow row )
		{
			isEvent = true;

			base.Load( row );
		}

		/// <summary>
		/// A required stage named in the table is looked up among the event stages.
		/// </summary>
		public override void Link()
		{
			base.Link();

			if ( false == IsNone( reqStageTmp ) )
			{
				EventStage flyweight = null;
				POOL.Get( reqStageTmp, out flyweight );
				reqStageFly = flyweight;
			}

			ClearTempVars();
		}

		#endregion Overrides
	}
}
