/*
 * Maps numeric packet error codes from the PacketError table to PacketError entries and resolves
 * codes through fallbacks, so while the pool is alive Get always returns true with an entry. Awake
 * builds the map and hands Load and Link to DoLoad, and Load stores each row under its code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class PacketErrorPool : TableLoaderSingle<PacketErrorPool>
	{
		private SortedDictionary< int, PacketError >				listInt = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt					= new SortedDictionary< int, PacketError >();

			this.paths.Add( "Table/Server/PacketError" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listInt )
			{
				foreach ( KeyValuePair< int, PacketError > pair in listInt )
				{
					PacketError flyweight = pair.Value;
					flyweight.Dispose();
				}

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

			foreach ( KeyValuePair< int, PacketError > pair in listInt )
			{
				PacketError flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Order of cases: an empty table gives a placeholder for num, a known code returns its
		/// row, and an unknown code falls back to the -1 row. Example: Get(42) with no 42 calls
		/// Get(-1), which returns the -1 row, or a placeholder with idNum -1 if that row is missing
		/// too.
		/// </summary>
		public bool Get( int num, out PacketError entity )
		{
			if ( listInt.Count == 0 )
			{
				entity = PacketError.GetInstant( num );
				return true;
			}

			if ( false == listInt.TryGetValue( num, out entity ) )
			{
				if ( -1 == num )
				{
					entity = PacketError.GetInstant( num );
					return true;
				}

				// The recursion stops after one level, because -1 either hits or takes the branch
				// above.
				return this.Get( -1,
					out entity );
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			PacketError flyweight = new PacketError();
			flyweight.Load( row );

			// Codes must be unique; Add throws on a repeated code.
			listInt.Add( flyweight.IDNum, flyweight );
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( PacketError flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
