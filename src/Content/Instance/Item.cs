/*
 * Wraps one owned item's server record in a Stock struct, links it to its shared flyweight by ID,
 * and keeps vehicle part slots in step with where the item is equipped. Constructors copy packet
 * fields, call Link to resolve the flyweight and then, except for the gacha item, call Equip to
 * attach the item to a car. Link must come first because Equip asserts that a flyweight is
 * present. Equip notifies the old vehicle, rewrites the car GID and slot through
 * Stock.EquipUnsafe, then notifies the new vehicle, so Vehicle.parts and the item's carGID and
 * carSlot agree.
 */
using UnityEngine;


namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Item : IInstance
	{
		/// <summary>
		/// Held by value: the stock getter hands out a copy, so edits to a fetched Stock only take
		/// effect when assigned back through the setter.
		/// </summary>
		public struct Stock
		{
			public string ID;
			public long GID;
			public int upgrade;
			public int optionVal;

			public Flyweight.Item flyweight;
			public int stack;

			//---------------------------------------------------------------------
			long mCarGID;
			int mCarSlot;
			Vehicle mVehicleInst;

			public long carGID { get { return mCarGID; } }
			public int carSlot { get { return mCarSlot; } }
			public Vehicle vehicleInst { get { return mVehicleInst; } }

			/// <summary>
			/// Only records the car GID and slot and resolves the vehicle instance; it does not
			/// tell either vehicle, which is Item.Equip's job. A carGid of 0 means unequipped and
			/// clears the vehicle reference.
			/// </summary>
			public void EquipUnsafe( long carGid, int slot)
			{
				if( mCarGID == carGid && mCarSlot == slot )
				{
					return;
				}

				mCarGID = carGid;
				mCarSlot = slot;
				
				if( mCarGID == 0 )
				{
					mVehicleInst = null;
					return;
				}

				// Looks in the local vehicle bag first, then the multiplayer bag; if neither holds
				// the GID an assertion fires and vehicleInst stays null.
				mVehicleInst = Content.Instance.Bag.Vehicle.Inst.Get( mCarGID );
				if( mVehicleInst == null )
				{
					mVehicleInst = Content.Instance.Bag.MultiPlayerVehicle.Inst.Get( mCarGID );
				}
				if( mVehicleInst == null ) Evaluation.ASSERT( false, "[DC] Cannot fine vehicle instance. : " + mCarGID );
			}
			
			public void UnequipUnsafe()
			{
				mCarGID = 0;
				mCarSlot = 0;
				mVehicleInst = null;
			}
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		private Item()
		{
		}

		public Item( UserItemRes.Item info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Link( ref mStock );
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}
		
		public Item( UserInfo2Res.Item info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Link( ref mStock );
			
			Equip( info.cargid, ( int ) info.carslot );
		}
		
		public Item( ModifyMessageboxRes.Item info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Link( ref mStock );
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}

		public Item( BuyShopItemRes.Item info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.optionVal = ( int ) info.optionval;
			Dev.Log.Warning( "패킷에 추가돼야 하는 항목" );
			
			Link( ref mStock );
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}

		/// <summary>
		/// No Equip call here, so the item starts with carGID 0 and no vehicle.
		/// </summary>
		public Item( GachaCarRes.Newitem info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = (int)info.stack;
			
			Link( ref mStock );
			
			Dirty();
		}

		public Item( RewardMainMissionRes.Rewarditem info )
		{
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Link( ref mStock );
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}

		/// <summary>
		/// For an Item instance returns its linked flyweight; otherwise treats the content as a
		/// flyweight itself, yielding null for any other type.
		/// </summary>
		public static Flyweight.Item GetFlyweight( IContent iContent )
		{
			Flyweight.Item flyweight = null;

			if( iContent is Item)
			{
				Item item = iContent as Item;
				if( item != null )
				{
					flyweight = item.stock.flyweight;
				}
			}
			else
			{
				flyweight = iContent as Flyweight.Item;
			}

			return flyweight;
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

		public void Update( ModifyMessageboxRes.Item info )
		{
			// The packet must describe this same item; its fields then overwrite the stock and the
			// equip state moves to the packet's car and slot.
			Evaluation.ASSERT( mStock.GID == info.gid );

			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}

		public void Update( RewardMainMissionRes.Rewarditem info )
		{
			Evaluation.ASSERT( mStock.GID == info.gid );
			
			mStock.GID = info.gid;
			mStock.ID = info.id;
			mStock.stack = ( int ) info.stack;
			mStock.upgrade = ( int ) info.upgrade;
			mStock.optionVal = ( int ) info.optionval;
			
			Equip( info.cargid, ( int ) info.carslot );
			
			Dirty();
		}

		//---------------------------------------------------------------------
		static void Link( ref Stock stock )
		{
			// Cleared first so a failed pool lookup leaves null rather than a stale flyweight.
			stock.flyweight = null;
			Flyweight.Item.POOL.Get( stock.ID, out stock.flyweight );
		}

		public void Equip( long carGid, int slot )
		{
			// A linked flyweight is required because the vehicle callbacks read it when
			// recomputing part sets.
			Evaluation.ASSERT( null != mStock.flyweight, "[DC] Call Link() function first." );
			if( mStock.carGID == carGid && mStock.carSlot == slot )
			{
				return;
			}
			
			// The old vehicle must be told before EquipUnsafe, since OnPartsUnequip rejects an
			// item whose carGID no longer matches that vehicle's GID. Example: moving from car 5
			// to car 7, car 5 is notified while carGID is still 5, then carGID becomes 7 and car 7
			// gets OnPartsEquip.
			Vehicle oldVehicleInst = mStock.vehicleInst;
			if( oldVehicleInst != null )
			{
				oldVehicleInst.OnPartsUnequip( this );
			}
			mStock.EquipUnsafe( carGid, slot );
			// GID 0 means the item is now off any car, so there is nothing to notify.
			if( mStock.carGID == 0 ) return;
			if( mStock.vehicleInst != null )
			{
				mStock.vehicleInst.OnPartsEquip( this );
			}
		}
		
		public void Unequip()
		{
			// Notify while carGID still matches this vehicle, then zero the struct's equip fields.
			if( mStock.vehicleInst != null ) 
			{
				mStock.vehicleInst.OnPartsUnequip( this );
			}
			mStock.UnequipUnsafe();
		}
	}
}
