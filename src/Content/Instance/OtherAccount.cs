/*
 * Represents another player as seen from friend lists, nickname search, rankings and user info
 * responses. Each constructor copies only the fields its packet carries into Stock and builds a
 * Character, with rank and vehicle set only by the packets that supply them. CanIHelp and
 * CanISendMitron gate once-a-day actions by comparing a stored server timestamp plus one day
 * against the caller's current local time.
 */
namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class OtherAccount : Account
	{
		private Character mCharacter;
		private Vehicle mVehicle;
		private Rank mRank;
		public class Stock
		{
			public long GID;
			public string nickName;
			public string facebookID;
			public string memo;
			public long state;	// state = 1은 친구
			public long lastDate;
			public long staminaDate;
			public long helpDate;
			/// <summary>
			/// Only state 1 counts as a friend.
			/// </summary>
			public bool isFriend
			{
				get { return state == 1; }
			}
		}
		
		OtherAccount.Stock mStock = new Stock();

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public OtherAccount(FindNicknameRes.User info)
		{
			mStock.GID = info.UserNo;
			mStock.nickName = info.nickname;
			mStock.lastDate = info.LastDate;
			mStock.facebookID = info.facebookid;
			character = new Character(info);
			
			Dirty();
		}
		
		public OtherAccount(ListFriendRes.Friend info)
		{
			mStock.GID = info.FriendUserNo;
			mStock.nickName = info.nickname;
			mStock.memo = info.memo;
			mStock.state = info.state;
			mStock.lastDate = info.LastDate;
			mStock.facebookID = info.facebookid;
			mStock.staminaDate = info.staminadate;
			mStock.helpDate = info.helpdate;
			character = new Character(info);
			
			Dirty();
		}
		
		public OtherAccount(AddFriendRes.Friend info)
		{
			mStock.GID = info.FriendUserNo;
			mStock.nickName = info.nickname;
			mStock.memo = info.memo;
			mStock.state = info.state;
			mStock.lastDate = info.LastDate;
			mStock.facebookID = info.facebookid;
			mStock.staminaDate = info.staminadate;
			mStock.helpDate = info.helpdate;
			character = new Character(info);
			
			Dirty();
		}
		
		public OtherAccount(Define.RankType rankType, RankingRes.Ranking info)
		{
			mStock.GID = info.UserNo;
			mStock.nickName = info.nickname;
			mStock.facebookID = info.facebookid;
			// Rank holds only the category named by rankType; the others stay zero.
			mRank = new Rank(rankType, info);
			character = new Character(info);
			
			Dirty();
		}
		
		public OtherAccount(UserInfo2Res.Info info)
		{
			// Only this packet supplies a vehicle as well as rank data for every category.
			mStock.GID = info.UserNo;
			mStock.nickName = info.nickname;
			character = new Character(info);
			vehicle = new Vehicle(info);
			mRank = new Rank(info);


			Dirty();
		}

		public Character character
		{
			get
			{
				return mCharacter;
			}
			set
			{
				mCharacter = value;

				Dirty();
			}
		}
		
		public Vehicle vehicle
		{
			get
			{
				return mVehicle;
			}
			set
			{
				mVehicle = value;
				
				Dirty();
			}
		}

		public Rank rank
		{
			get
			{
				return mRank;
			}
			set
			{
				mRank = value;
				
				Dirty();
			}
		}
		
		public OtherAccount.Stock stock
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

		/// <summary>
		/// Replaces the whole Stock object through the setter.
		/// </summary>
		public void Open(ref OtherAccount.Stock _stock)
		{
			stock = _stock;
		}

		public bool CanIHelp(System.DateTime now)
		{
			// Converts the server millisecond stamp to local time and adds a day. Example: last
			// help at 10:00 on day 1 gives 10:00 on day 2; at 09:59 the span is positive and the
			// answer is false, from 10:00 on it is true.
			System.DateTime nextTime = Singleton<DCTime>.Inst.ServerMilisec2Local(stock.helpDate);
			nextTime = nextTime.AddDays(1);

			System.TimeSpan time = nextTime - now;

			// A zero stamp means never helped, so the action is allowed regardless of the date.
			if (stock.helpDate == 0 || 0 >= time.Ticks)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool CanISendMitron(System.DateTime now)
		{
			// Same one-day rule as CanIHelp, using staminaDate.
			System.DateTime nextTime = Singleton<DCTime>.Inst.ServerMilisec2Local(stock.staminaDate);
			nextTime = nextTime.AddDays(1);

			System.TimeSpan time = nextTime - now;

			if (stock.staminaDate == 0 || 0 >= time.Ticks)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


	}
}
