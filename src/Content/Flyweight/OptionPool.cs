/*
 * Holds every row of the Option table as an Option keyed by string ID, for lookups such as the
 * Option.Value parser. Awake builds the map and passes Load and Link to DoLoad. Load parses each
 * row, including its ability type, and adds it under its ID, and Link calls each option's empty
 * Link in key order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class OptionPool : TableLoaderSingle<OptionPool>
	{
		private SortedDictionary< string, Option >				listStr = null;

		#region Overrides

		/// <summary>
		/// Zero once the pool has been destroyed.
		/// </summary>
		public override int Count { get { return null != listStr ? listStr.Count : 0; } }

		void Awake()
		{
			listStr					= new SortedDictionary< string, Option >();

			this.paths.Add( "Table/Server/Option" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, Option > pair in listStr )
				{
					Option flyweight = pair.Value;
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
				// An empty or destroyed pool asserts and yields nothing.
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< string, Option > pair in listStr )
			{
				Option flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Get instance by id.
		/// </summary>
		public bool Get( string ID, out Option entity )
		{
			if ( false == listStr.TryGetValue( ID, out entity ) )
			{
				// On a miss the out value is null and the caller gets false.
				Evaluation.ASSERT( false, "[DC] Cannot find option : " + ID );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			Option option = new Option();
			option.Load( row );

			// A repeated ID throws from Add, so option IDs must be unique in the table.
			listStr.Add( option.ID, option );
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( Option option in this )
			{
				option.Link();
			}
		}
	}
}
