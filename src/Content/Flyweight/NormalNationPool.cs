/*
 * Loads nation rows from the WorldList table into one pool, indexing each NormalNation both by
 * numeric ID and by string ID so either key finds the same object. Awake creates both dictionaries
 * and hands Load and Link to DoLoad; Load fills both maps for each row, and Link walks the pool
 * through GetEnumerator, which visits entries in ascending numeric order. _OnDestroy disposes each
 * entry once through the string map and then drops both maps. InstantLoad reads the same table
 * into a caller's list without touching the pool or linking anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class NormalNationPool : TableLoaderSingle< NormalNationPool >
	{
		/// <summary>
		/// Both maps hold the same objects, and keys must be unique in each, since Add rejects a
		/// repeated key.
		/// </summary>
		private SortedDictionary< int, NormalNation > listInt = null;
		private SortedDictionary< string, NormalNation > listStr = null;

		#region Overrides

		void Awake()
		{
			listInt = new SortedDictionary< int, NormalNation >();
			listStr = new SortedDictionary< string, NormalNation >();
			this.paths.Add( "Table/Server/WorldList" );

			DoLoad( this.Load, this.Link, null );
		}

		public override int Count { get { return 0; } }

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, NormalNation > pair in listStr )
				{
					NormalNation flyweight = pair.Value;
					// Disposing through one map only keeps each shared entry from being disposed
					// twice.
					flyweight.Dispose();
				}

				listStr.Clear();
				listStr = null;
				listInt.Clear();
				listInt = null;
			}
		}

		public override IEnumerator GetEnumerator()
		{
			// An empty or destroyed pool asserts and yields nothing instead of failing on the null
			// map.
			if ( null == listInt || listInt.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< int, NormalNation > pair in listInt )
			{
				NormalNation flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		public bool Get( string ID, out NormalNation flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find nation : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out NormalNation flyweight )
		{
			if ( false == listInt.TryGetValue( IDnum, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find nation : " + IDnum );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			NormalNation flyweight = new NormalNation();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( NormalNation flyweight in this )
			{
				flyweight.Link();
			}
		}

		/// <summary>
		/// Builds fresh NormalNation objects from the table into the given list, which must already
		/// exist; they are not linked and not stored in the pool.
		/// </summary>
		public static void InstantLoad( ref List< NormalNation > nations )
		{
			CSV csvLoad = CSVParser.Parse( "Table/Server/WorldList", null );

			foreach( CSVRow row in csvLoad )
			{
				NormalNation normalNation = new NormalNation();
				normalNation.Load( row );
				nations.Add( normalNation );
			}
		}
	}
}
