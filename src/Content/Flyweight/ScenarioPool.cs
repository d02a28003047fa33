/*
 * Loads the scenario table into Scenario entries keyed by string ID and also indexes the first row
 * seen for each stage. While loading, consecutive rows with the same stage are linked into a
 * doubly linked chain through a prev field kept between Load calls, so each stage's dialogue runs
 * in row order. Get by stage returns the head of that chain, or null for a stage without
 * scenarios. Link localizes the text and resolves rewards in key order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class ScenarioPool : TableLoaderSingle<ScenarioPool>
	{
		private SortedDictionary< string, Scenario >	listStr = null;
		/// <summary>
		/// Maps each stage to the first scenario loaded for it; later rows of that stage are
		/// reached through next.
		/// </summary>
		private SortedDictionary< string, Scenario >	listStageID = null;

		#region Overrides

		void Awake()
		{
			listStr = new SortedDictionary< string, Scenario >();
			listStageID = new SortedDictionary< string, Scenario >();
			this.paths.Add( "Table/Server/scenario" );

			DoLoad( this.Load, this.Link, null );
		}

		public override int Count { get { return 0; } }

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, Scenario > pair in listStr )
				{
					Scenario flyweight = pair.Value;
					flyweight.Dispose();
				}

				listStr.Clear();
				listStr = null;
			}
		}

		public override IEnumerator GetEnumerator()
		{
			if ( null == listStr || listStr.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< string, Scenario > pair in listStr )
			{
				Scenario flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Get instance by id.
		/// </summary>
		public bool Get( string ID, out Scenario flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find Scenario : " + ID );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Walks prev links back to the start of the chain; an unknown stage returns null with no
		/// assert.
		/// </summary>
		public Scenario Get( string stageID )
		{
			Scenario flyweight = null;
			if ( false == listStageID.TryGetValue( stageID, out flyweight ) )
			{
				return flyweight;
			}

			Scenario first = flyweight;

			while( null != first.prev )
			{
				first = first.prev;
			}

			return first;
		}

		#endregion Custom Methods

		/// <summary>
		/// The previous row loaded, used to decide whether the new row continues the same stage.
		/// </summary>
		Scenario prev = null;

		void Load( CSVRow row )
		{
			Scenario flyweight = new Scenario();
			flyweight.Load( row );

			if ( listStr.ContainsKey( flyweight.ID ) )
			{
				Evaluation.ASSERT( false, "[DC] already existing scenario : " + flyweight.ID );
			}

			listStr.Add( flyweight.ID, flyweight );

			// Only the first row for each stage is indexed.
			if ( listStageID.ContainsKey( flyweight.stage ) == false )
			{
				listStageID.Add( flyweight.stage, flyweight );
			}

			// Example: rows s1/stageA, s2/stageA and s3/stageB link s1 and s2, while s3 starts a
			// new chain because its stage differs.
			if ( null != prev && 0 == prev.stage.CompareTo( flyweight.stage ) )
			{
				prev.next = flyweight;
				flyweight.prev = prev;
			}

			prev = flyweight;
		}
		
		void Link()
		{
			// iFlyweight.Link()
			foreach ( Scenario flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
