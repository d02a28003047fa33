/*
 * Models one owned car: its flyweight, level and a 12-slot parts array, of which slots 0-7 are
 * counted as physical parts and 8-11 as decorations. Items register themselves through
 * OnPartsEquip and OnPartsUnequip, called from Item.Equip and Item.Unequip, and each change
 * recomputes which item set, if any, is complete across slots 0-3 and across slots 4-7. Extract
 * pulls a vehicle out of a vehicle or an account, and returns null for other content.
 */
using RALNEZO.Content.Flyweight;

namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Vehicle : IInstance
	{
		public struct Stock
		{
			public string ID;
			public long GID;
			public int level;
			
			public Flyweight.Vehicle flyweight;

			/// <summary>
			/// Indexed by equip slot; an empty slot holds null.
			/// </summary>
			public Item[] parts;
			/// <summary>
			/// Set only when slots 0-3 all hold items of the same item set; the second field does
			/// the same for slots 4-7.
			/// </summary>
			public ItemSet firstPartsSetFly;
			public ItemSet secondPartsSetFly;
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		private Vehicle()
		{

		}

		public Vehicle(ref Stock _stock)
		{
			mStock.parts = new Item[ 12 ];
			Link( ref _stock );
			// The setter replaces mStock wholesale, so parts comes from _stock and the array
			// allocated above is superseded.
			stock = _stock;
		}

		public Vehicle(ListCarRes.Car info)
		{
			mStock.parts = new Item[ 12 ];
			mStock.ID = info.id;
			mStock.GID = info.gid;
			mStock.level = (int)info.level;

			Link( ref mStock );
			Dirty();
		}
		
		public Vehicle(GachaCarRes.Newcar info)
		{
			mStock.parts = new Item[ 12 ];
			mStock.ID = info.id;
			mStock.GID = info.gid;
			mStock.level = (int) info.level;
	
			Link( ref mStock );
			Dirty();
		}

		public Vehicle(BuyCarRes packet)
		{
			mStock.parts = new Item[12];
			mStock.ID = packet.id;
			mStock.GID = packet.gid;
			mStock.level = (int)packet.level;

			Link(ref mStock);
			Dirty();
		}

		public Vehicle(ModifyMessageboxRes.Car packet)
		{
			mStock.parts = new Item[12];
			mStock.ID = packet.id;
			mStock.GID = packet.gid;
			mStock.level = (int)packet.level;
			
			Link( ref mStock );
			Dirty();
		}

		public Vehicle(UserInfo2Res.Info info)
		{
			mStock.parts = new Item[ 12 ];
			mStock.GID = info.cargid;
			mStock.ID = info.car;
			mStock.level = (int) info.carlevel;

			Link( ref mStock );
			Dirty();
		}
		
		public static Vehicle Extract( IContent iContent )
		{
			Vehicle vehicle = null;
			// A flyweight vehicle has no instance to return, so it yields null, as do unlisted
			// content types.
			if( iContent is Vehicle )
			{
				vehicle = iContent as Vehicle;
			}
			else if( iContent is Flyweight.Vehicle )
			{
				vehicle = null;
			}
			else if( iContent is MyAccount )
			{
				MyAccount myAccount = iContent as MyAccount;
				if( myAccount != null )
				{
					vehicle = myAccount.vehicle;
				}
			}
			else if( iContent is OtherAccount )
			{
				OtherAccount other = iContent as OtherAccount;
				if( other != null )
				{
					vehicle = other.vehicle;
				}
			}
			
			return vehicle;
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
				
				// Level is clamped to at least 1 on every assignment.
				if( mStock.level < 1 )
				{
					mStock.level = 1;
				}
				
				Dirty();
			}
		}

		public Status GetStatWithSkill( int level )
		{
			return stock.flyweight.GetStatWithSkill( level );
		}

		public Status GetStatWithoutSkill( int level )
		{
			return stock.flyweight.GetStatWithoutSkill( level );
		}
		
		// return null == emplty slot
		public int PhysicalPartsCount()
		{
			// Counts slots 0-7; this and DecorationPartsCount assume parts is allocated.
			int count = 0;
			for( int i = 0; i < 8; ++i )
			{
				if( null != mStock.parts[ i ] )
				{
					++count;
				}
			}
			return count;
		}
		
		public int DecorationPartsCount()
		{
			int count = 0;
			for( int i = 8; i < 12; ++i )
			{
				if( null != mStock.parts[ i ] )
				{
					++count;
				}
			}
			return count;
		}
		
		public Item GetParts( int slot )
		{
			// A null array or an out-of-range slot returns null instead of throwing.
			if( mStock.parts == null ) return null;
			if( mStock.parts.Length <= slot || slot < 0 )
			{
				return null;
			}
			return mStock.parts[ slot ];
		}
		
		public void HasDecoration( out bool paint, out bool decal, out bool light, out bool booster )
		{
			paint = (null != mStock.parts[ Consts.EquipSlot.Paint ]);
			decal = (null != mStock.parts[ Consts.EquipSlot.Decal ]);
			light = (null != mStock.parts[ Consts.EquipSlot.Light ]);
			// The booster flag reflects the Muffler slot.
			booster = (null != mStock.parts[ Consts.EquipSlot.Muffler ]);
		}
		
		public void OnPartsEquip( Item itemInst )
		{
			// The item must already carry this car's GID, which Item.Equip sets before calling; a
			// mismatch asserts and changes nothing.
			if( itemInst == null || mStock.GID != itemInst.stock.carGID )
			{
				Evaluation.ASSERT( false );
				return;
			}
			int slot = itemInst.stock.carSlot;
			// Overwrites whatever occupied the slot without notifying that item.
			mStock.parts[ slot ] = itemInst;
			
			Evaluation.ASSERT( (object)itemInst );
			Evaluation.ASSERT( (object)itemInst.stock );
			Evaluation.ASSERT( (object)itemInst.stock.flyweight );
			
			UpdatePartSetInfo();
		}
		
		public void OnPartsUnequip( Item itemInst )
		{
			if( itemInst == null || mStock.GID != itemInst.stock.carGID )
			{
				Evaluation.ASSERT( false );
				return;
			}
			int slot = itemInst.stock.carSlot;
			// Clears the slot only if this same item still holds it, so a later occupant is not
			// removed.
			if( itemInst == mStock.parts[ slot ] )
			{
				mStock.parts[ slot ] = null;
			}
			
			UpdatePartSetInfo();
		}
		
		//---------------------------------------------------------------------

		private void UpdatePartSetInfo()
		{
			bool PartsSet = true;
			mStock.firstPartsSetFly = null;
			// Compares each neighbour pair 0-1, 1-2, 2-3; any empty slot or differing ItemSetFly
			// breaks out with no set. Example: slots 0-3 all from set A give firstPartsSetFly A;
			// if slot 2 is empty it stays null.
			for( int i = 0; i < 3; i ++ )
			{
				Item item = mStock.parts[ i ];
				Item nextitem = mStock.parts[ i + 1 ];
				
				if( null == item )
				{
					PartsSet = false;
					break;
				}
				if( null == nextitem )
				{
					PartsSet = false;
					break;
				}
				if( item.stock.flyweight.ItemSetFly != nextitem.stock.flyweight.ItemSetFly )
				{
					PartsSet = false;
					break;
				}
			}
			if( PartsSet ) 
			{
				Item item = mStock.parts[ 0 ];
				mStock.firstPartsSetFly = item.stock.flyweight.ItemSetFly;
			}
			
			//find secondpartsset
			PartsSet = true;
			mStock.secondPartsSetFly = null;
			// Same check on pairs 4-5, 5-6 and 6-7.
			for( int i = 4; i < 7; i ++ )
			{
				Item item = mStock.parts[ i ];
				Item nextitem = mStock.parts[ i + 1 ];
				
				if( null == item )
				{
					PartsSet = false;
					break;
				}
				if( null == nextitem )
				{
					PartsSet = false;
					break;
				}
				if( item.stock.flyweight.ItemSetFly != nextitem.stock.flyweight.ItemSetFly )
				{
					PartsSet = false;
					break;
				}
			}
			if( PartsSet ) 
			{
				Item item = mStock.parts[ 4 ];
				mStock.secondPartsSetFly = item.stock.flyweight.ItemSetFly;
			}
		}

		static void Link( ref Stock stock )
		{
			stock.flyweight = null;
			// A missing ID leaves flyweight null without logging, unlike NormalStage.Link.
			if( !Flyweight.Vehicle.POOL.Get( stock.ID, out stock.flyweight ) )
			{
				return;
			}
		}

		static void FindItem( string ID, out Flyweight.Item flyweight )
		{
			flyweight = null;
			// A null or empty ID skips the lookup; a pool miss logs an error and leaves flyweight
			// null.
			if( null == ID || ID.Length == 0 ) return;
			if( !Flyweight.Item.POOL.Get( ID, out flyweight ) )
			{
				Dev.Log.Error( "cannot find item [" + ID + "]" );
			}
		}
	}
}
