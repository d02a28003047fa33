using RALNEZO.Content.Flyweight;

namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	/// <summary>
	/// A character someone holds: the player's own (Bag.Character, MyAccount.character) or
	/// another player's (OtherAccount.character).
	/// </summary>
	public class Character : IInstance
	{
		/// <summary>
		/// Stock is a struct: edits stick only when the whole value is written back through the
		/// stock setter.
		/// </summary>
		public struct Stock
		{
			public string ID;
			public int level;
			/// <summary>
			/// Experience since level 1.
			/// </summary>
			public long totalExp;

			public Flyweight.Character flyweight;

			/// <summary>
			/// Experience gained inside the current level.
			/// </summary>
			public long localExp { get { return LevelCap.POOL.CalcLocalExp( level, totalExp ); } }
			/// <summary>
			/// Experience the current level needs in all.
			/// </summary>
			public long localExpCap { get { return LevelCap.POOL.Get( level ).localCapacity; } }

			/// <summary>
			/// Sets level from totalExp (ExpLevel table) and returns it.
			/// </summary>
			public int ForceUpdateLevel()
			{
				level = LevelCap.POOL.CalcLevel( 1, totalExp );
				return level;
			}
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		private Character()
		{
		}

		public Character( ListCharacterRes.Character info )
		{
			mStock.ID = info.id;
			mStock.level = (int)info.level;
			mStock.totalExp = info.exp;

			Link( ref mStock );
			Dirty();
		}

		public Character( BuyCharacterRes packet )
		{
			mStock.ID = packet.id;
			mStock.level = (int)packet.level;
			mStock.totalExp = packet.exp;

			Link( ref mStock );
			Dirty();
		}

		// Another player's character: only its id and level are known.
		public Character( FindNicknameRes.User info ) : this( info.charid, info.charlevel )
		{
		}

		public Character( ListFriendRes.Friend info ) : this( info.charid, info.charlevel )
		{
		}

		public Character( AddFriendRes.Friend info ) : this( info.charid, info.charlevel )
		{
		}

		public Character( RankingRes.Ranking info ) : this( info.charid, info.charlevel )
		{
		}

		public Character( UserInfo2Res.Info info ) : this( info.charid, info.charlevel )
		{
		}

		Character( string id, long level )
		{
			mStock.ID = id;
			mStock.level = (int)level;

			Link( ref mStock );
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

		public Status GetStatWithoutSkill( int level )
		{
			return stock.flyweight.GetStatWithoutSkill( level );
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// An unknown or empty ID leaves flyweight null.
		/// </summary>
		static void Link( ref Stock stock )
		{
			stock.flyweight = null;
			if( string.IsNullOrEmpty( stock.ID ) ) return;
			Flyweight.Character.POOL.Get( stock.ID, out stock.flyweight );
		}
	}
}
