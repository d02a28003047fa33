/*
 * Tracks progress of one main or daily mission against its target, linked to a mission flyweight
 * from the main or daily pool. Stock carries current and end values plus clear and reward flags;
 * the ++ operator and the stock setter both derive isClear from curValue versus endValue.
 */
namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Mission : IInstance
	{
		public struct Stock
		{
			public string ID;
			public Flyweight.Mission flyweight;
			public int curValue;
			public int endValue;
			public long dayID;
			public float endTime;
			public bool isClear;
			public bool isGetReward;

			public Stock( Stock s )
			{
				ID = s.ID;
				flyweight = s.flyweight;
				curValue = s.curValue;
				endValue = s.endValue;
				dayID = s.dayID;
				endTime = s.endTime;
				isClear = s.isClear;
				isGetReward = s.isGetReward;
			}

			public void Clear()
			{
				flyweight = null;
				ID = "";
				curValue = 0;
				endValue = 0;
				dayID = 0;
				endTime = 0f;
				isClear = false;
				isGetReward = false;
			}

			/// <summary>
			/// Advances by one and caps at the target. Example: endValue 3, curValue 2 becomes 3
			/// with isClear true; another increment reaches 4 and is set back to 3.
			/// </summary>
			public static Stock operator ++( Stock s )
			{
				++s.curValue;
				s.isClear = s.curValue >= s.endValue ? true : false;
				if( s.isClear ) s.curValue = s.endValue;
				return new Stock(s);
			}
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public Mission( Flyweight.Mission fly )
		{
			// Built straight from a flyweight: progress starts at 0, the target comes from the
			// flyweight's Value, and no pool lookup is needed.
			mStock.Clear();

			mStock.ID = fly.ID;
			mStock.endValue = (int)fly.Value;
			mStock.flyweight = fly;

			Dirty();
		}

		public Mission( ListMainMissionRes.Missions mission )
		{
			mStock.Clear();

			mStock.ID = mission.missionid;
			mStock.curValue = (int)mission.curvalue;
			mStock.endValue = (int)mission.endvalue;
			mStock.isClear = mission.curvalue >= mission.endvalue ? true : false;
			// Main missions take the reward flag from the server, where 1 means rewarded.
			mStock.isGetReward = mission.rewarded == 1 ? true : false;

			Link( ref mStock );
			Dirty();
		}

		public Mission( ListDailyMissionRes.Missions mission )
		{
			mStock.Clear();

			mStock.ID = mission.missionid;
			mStock.curValue = (int)mission.curvalue;
			mStock.endValue = (int)mission.endvalue;
			mStock.dayID = mission.dayid;
			mStock.endTime = mission.endtime;
			mStock.isClear = mission.curvalue >= mission.endvalue ? true : false;
			// Daily missions have no reward field here, so a cleared mission is treated as
			// rewarded.
			mStock.isGetReward = mStock.isClear;

			Link(ref mStock);
			Dirty();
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
				// isClear is recomputed, but curValue is not capped as the ++ operator does.
				mStock.isClear = mStock.curValue >= mStock.endValue ? true : false;
				Dirty();
			}
		}

		public bool IsActMission
		{
			get 
			{
				// True once any progress has been made.
				return 0 < mStock.curValue;
			}
		}

		public string Type
		{
			get
			{
				if( stock.flyweight == null) return string.Empty;

				return stock.flyweight.Type;
			}
		}
		//---------------------------------------------------------------------
		void Link( ref Stock stock )
		{
			// A zero dayID selects the main mission pool, anything else the daily pool; it works
			// on mStock directly rather than on the ref argument, which every caller here passes
			// as mStock.
			if( mStock.dayID == 0 )
			{
				Flyweight.Mission.MAIN_POOL.Get( mStock.ID, out mStock.flyweight );
			}
			else
			{
				Flyweight.Mission.DAILY_POOL.Get( mStock.ID, out mStock.flyweight );
			}
		}
	}
}
