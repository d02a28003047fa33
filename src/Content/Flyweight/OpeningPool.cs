/*
 * Loads every row of the opening table into Opening entries keyed by string ID. As it loads, it
 * chains them into one doubly linked list in row order, using a prev field that survives between
 * Load calls. Link then resolves each entry's reward item, visiting entries in key order rather
 * than row order. Get asserts and returns false for a missing ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class OpeningPool : TableLoaderSingle< OpeningPool >
	{
		private SortedDictionary< string, Opening >	listStr = null;

		#region Overrides

		void Awake()
		{
			listStr = new SortedDictionary< string, Opening >();
			this.paths.Add( "Table/Server/opening" );

			DoLoad( this.Load, this.Link, null );
		}

		public override int Count { get { return 0; } }

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, Opening > pair in listStr )
				{
					Opening flyweight = pair.Value;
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

			foreach ( KeyValuePair< string, Opening > pair in listStr )
			{
				Opening flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Get instance by id.
		/// </summary>
		public bool Get( string ID, out Opening flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find Opening : " + ID );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		/// <summary>
		/// The last opening loaded, which lets the next row attach itself behind it.
		/// </summary>
		Opening prev = null;

		void Load( CSVRow row )
		{
			Opening flyweight = new Opening();
			flyweight.Load( row );

			if ( listStr.ContainsKey( flyweight.ID ) )
			{
				// This only reports the duplicate; the Add below still runs with the same key.
				Evaluation.ASSERT( false, "[DC] already existing Opening : " + flyweight.ID );
			}

			listStr.Add( flyweight.ID, flyweight );

			// Example: rows A, B, C give A.next = B, B.prev = A, B.next = C and C.prev = B; the
			// first row has no prev.
			if ( null != prev )
			{
				prev.next = flyweight;
				flyweight.prev = prev;
			}

			prev = flyweight;
		}
		
		void Link()
		{
			// iFlyweight.Link()
			foreach ( Opening flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
