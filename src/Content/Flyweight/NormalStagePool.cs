/*
 * Loads the StageList table into NormalStage entries held in two sorted maps, one keyed by numeric
 * ID and one by string ID. Awake builds the maps and passes Load and Link to DoLoad. Each row is
 * added to both maps, and Link walks the entries in ascending numeric order so every stage
 * resolves its required stage and nation through the pools. Lookups assert and return false when a
 * key is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class NormalStagePool : TableLoaderSingle< NormalStagePool >
	{
		private SortedDictionary< int, NormalStage > listInt = null;
		private SortedDictionary< string, NormalStage > listStr = null;

		#region Overrides

		/// <summary>
		/// Counts the numeric map, and gives zero once the pool is destroyed.
		/// </summary>
		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, NormalStage >();
			listStr = new SortedDictionary< string, NormalStage >();
			this.paths.Add( "Table/Server/StageList" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, NormalStage > pair in listStr )
				{
					NormalStage flyweight = pair.Value;
					// Each stage sits in both maps, so it is disposed once, through the string map
					// only.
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
			if ( null == listInt || listInt.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< int, NormalStage > pair in listInt )
			{
				NormalStage flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// On a miss, stage is null and the result is false.
		/// </summary>
		public bool Get( string ID, out NormalStage stage )
		{
			if ( false == listStr.TryGetValue( ID, out stage ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find stage : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out NormalStage stage )
		{
			if ( false == listInt.TryGetValue( IDnum, out stage ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find stage : " + IDnum );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			NormalStage flyweight = new NormalStage();
			flyweight.Load( row );

			// A repeated numeric or string ID makes Add throw, so both must be unique across the
			// table.
			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( NormalStage flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
