/*
 * Stores rank and point for four ranking categories: score, distance, HUV and boss. The ranking
 * constructor fills one category chosen by rank type; the user info constructor fills all four
 * from their separate fields.
 */
namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Rank : IInstance
	{
		public struct Stock
		{
			public struct RankInfo
			{
				public long rank;
				public long point;
			};

			public RankInfo score;
			public RankInfo distance;
			public RankInfo huv;
			public RankInfo boss;
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public Rank( ref Stock _stock)
		{
			stock = _stock;
		}

		public Rank( Define.RankType rankType, RankingRes.Ranking info )
		{
			// Only the matching RankInfo is written; an unlisted rank type leaves every category
			// zero. The packet's score field goes into point.
			switch( rankType )
			{
			case Define.RankType.Distance:
				mStock.distance.point = info.score;
				mStock.distance.rank = info.rank;
				break;
			case Define.RankType.Score:
				mStock.score.point = info.score;
				mStock.score.rank = info.rank;
				break;
			case Define.RankType.HUV:
				mStock.huv.point = info.score;
				mStock.huv.rank = info.rank;
				break;
			case Define.RankType.BOSS:
				mStock.boss.point = info.score;
				mStock.boss.rank = info.rank;
				break;
			}

			Dirty();
		}

		public Rank(UserInfo2Res.Info info)
		{
			// Fields ending in val become the point, the plain fields the rank position.
			mStock.distance.point = info.rankdistanceval;
			mStock.distance.rank = info.rankdistance;
			mStock.score.point = info.rankscoreval;
			mStock.score.rank = info.rankscore;
			mStock.huv.point = info.rankhuvkillval;
			mStock.huv.rank = info.rankhuvkill;
			mStock.boss.point = info.rankbosskillval;
			mStock.boss.rank = info.rankbosskill;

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
				Dirty();
			}
		}
	}
}
