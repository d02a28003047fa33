/*
 * A random box with a list of weighted drops, one for each table row that shares the box ID. Load
 * appends a drop from each row, and Link resolves item targets and stores running chance totals.
 * Dice rolls a number from 0 to 100 and returns the first drop whose running total covers it. Only
 * boxes of type "item" get totals and targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class RandomBox : IFlyweight
	{
		/// <summary>
		/// One possible drop: chance is a percentage weight, and chanceSum is the running total up
		/// to and including this drop.
		/// </summary>
		public struct DropItem
		{
			public string			targetID;
			public string			desc;
			public float			chance;
			public int				count;
			public long				prop_period;
			public long				prop_etc;

			// non serializeded
			public IFlyweight		iFlyweight;
			/// <summary>
			/// Set only in Link, and zero for boxes whose type is not "item".
			/// </summary>
			public float			chanceSum;
		}

		protected string					name;
		protected string					type;
		protected List< DropItem >			dropItems		= new List<DropItem>();

		public string Name				{ get { return name; } }
		public string Type				{ get { return type; } }
		public IList< DropItem > Items	{ get { return dropItems; } }

		#region IFlyweight
		public override void Dispose()
		{
			if ( null != dropItems )
			{
				dropItems.Clear();
				dropItems = null;
			}
		}

		public static RandomBoxPool POOL	{ get { return TableLoaderSingle<RandomBoxPool>.Inst; } }

		#endregion IFlyweight

		#region Load & Link

		/// <summary>
		/// Called once per row of the same box; id, name and type are read again each time, so the
		/// last row's values remain.
		/// </summary>
		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "name",			out name );
			row.Get( "type",			out type );

			DropItem dropItem = new DropItem();
			CreateDropItem( ref dropItem, row );

			if ( null == dropItems )
			{
				dropItems = new List<DropItem>();
			}

			dropItems.Add( dropItem );
		}

		public void Link()
		{
			if ( null != dropItems )
			{
				float chanceSum = 0.0f;

				for ( int i = 0; i < dropItems.Count; ++i )
				{
					// DropItem is a struct, so the edited copy must be written back below for the
					// change to stick.
					DropItem dropItem = dropItems[i];

					if( this.type == "item" )
					{
						Item item = null;
						Item.POOL.Get( dropItem.targetID, out item ) ;
						dropItem.iFlyweight = item;
						// Example: chances of 30, 50 and 20 give running totals of 30, 80 and 100.
						chanceSum += dropItem.chance;
						dropItem.chanceSum = chanceSum;

						dropItems[i] = dropItem;
					}
				}
			}
		}

		#endregion Load & Link

		private void CreateDropItem( ref DropItem dropItem, CSVRow row )
		{
			row.Get( "result_id",		out dropItem.targetID );
			row.Get( "result_desc",		out dropItem.desc );
			row.Get( "chance",			out dropItem.chance );
			row.Get( "count",			out dropItem.count );
			row.Get( "prop_period",		out dropItem.prop_period );
			row.Get( "prop_etc",		out dropItem.prop_etc );

			Evaluation.ASSERT( 0 != dropItem.count,
				"[DC] this randomBox cannot spawn anything. count == 0. : " + id );
		}

		/// <summary>
		/// Randomly chosen.
		/// </summary>
		public IFlyweight Dice() { return RandomChoice (); }


		IFlyweight RandomChoice()
		{
			// Example with totals of 30, 80 and 100: a roll of 45 skips the first drop and picks
			// the second; if the totals end below 100, a roll above the last total returns null.
			float randomValue = UnityEngine.Random.Range( 0.0f, 100.0f );

			for ( int i = 0; i < dropItems.Count; ++i )
			{
				if ( randomValue <= dropItems[i].chanceSum )
				{
					// Targets that are not Items come back as null from this cast.
					Item itemFly = dropItems[i].iFlyweight as Item;
					return itemFly;
				}
			}

			return null;
		}
	}
}
