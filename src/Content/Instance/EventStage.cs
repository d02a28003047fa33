namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	/// <summary>
	/// An event stage as the server lists it (ListEventStageRes): its nation, period, cost,
	/// reward and play state come with the reply; how its race is built comes from the
	/// EventStageList row of the same ID.
	/// </summary>
	public class EventStage : IStage
	{
		public struct Stock
		{
			public string ID;
			public Flyweight.EventStage flyweight;

			public string nationID;
			public string nationName;
			public long nationState;
			public long difficulty;
			public long stamina;
			public bool support;
			/// <summary>
			/// The stage (normal or event) to clear first; empty when none.
			/// </summary>
			public string req_clear_id;
			public string questID;
			/// <summary>
			/// Server milliseconds.
			/// </summary>
			public long startDate;
			public long endDate;
			public long rewardType;
			public Gift reward;

			public Define.StageState state;
			public string param;
			public long cDate;
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public EventStage( ListEventStageRes.Stage info )
		{
			isEventStage = true;
			mStock.ID = info.id;
			mStock.nationID = info.nationid;
			mStock.nationName = info.nationname;
			mStock.nationState = info.nationstate;
			mStock.difficulty = info.difficulty;
			mStock.stamina = info.stamina;
			mStock.support = ( 0 != info.support );
			mStock.req_clear_id = info.req_clear_id;
			mStock.questID = info.questid;
			mStock.startDate = info.startdate;
			mStock.endDate = info.enddate;
			mStock.rewardType = info.rewardtype;
			// The reward is an item param, as in a message ({"mito":100}, {"id":..,"stack":..}).
			mStock.reward = string.IsNullOrEmpty( info.reward ) ? null : Gift.Create( info.reward );
			mStock.state = ToClientState( info.state );
			mStock.param = info.param;
			mStock.cDate = info.cdate;

			Link( ref mStock );

			Dirty();
		}

		public EventStage( ref Stock _stock )
		{
			isEventStage = true;
			Link( ref _stock );

			stock = _stock;
		}

		public Stock stock
		{
			get
			{
				return mStock;
			}
			set
			{
				mStock = value;
				Dirty();
			}
		}

		public override bool IsPlayedNever()
		{
			return ( stock.state == Define.StageState.None );
		}

		/// <summary>
		/// No required stage means unlocked. The required stage is looked up among the normal
		/// stages, then the event stages; if it is in neither, this stage is locked. Otherwise it
		/// stays locked until the required stage is Cleared.
		/// </summary>
		public override bool IsLocked()
		{
			string reqID = stock.req_clear_id;
			if( string.IsNullOrEmpty( reqID ) || "0" == reqID ) return false;

			IStage reqStage = Bag.NormalStage.Inst.Get( reqID );
			if( reqStage == null ) reqStage = Bag.EventStage.Inst.Get( reqID );
			if( reqStage == null ) return true;

			return ( Helper.StageHelper.State( reqStage ) != Define.StageState.Cleared );
		}

		/// <summary>
		/// Any client state other than Cleared or Played maps to the server's None.
		/// </summary>
		public override long ToServerState( Define.StageState state )
		{
			switch( state )
			{
			case Define.StageState.Cleared:
				return (long)Define.ServerStageState.Cleared;
			case Define.StageState.Played:
				return (long)Define.ServerStageState.Played;
			default:
				return (long)Define.ServerStageState.None;
			}
		}

		/// <summary>
		/// The server's Uncleared counts as played (Active). Unknown values map to None.
		/// </summary>
		public override Define.StageState ToClientState( long state )
		{
			switch( state )
			{
			case (long)Define.ServerStageState.Played:
			case (long)Define.StageState.Uncleared:
				return Define.StageState.Active;
			case (long)Define.ServerStageState.Cleared:
				return Define.StageState.Cleared;
			default:
				return Define.StageState.None;
			}
		}

		//---------------------------------------------------------------------
		static void Link( ref Stock stock )
		{
			stock.flyweight = null;
			if( !Flyweight.EventStage.POOL.Get( stock.ID, out stock.flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find event stage [" + stock.ID + "]" );
			}
		}
	}
}
