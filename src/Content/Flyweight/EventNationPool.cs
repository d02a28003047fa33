using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Pool of event nations, indexed by numeric and by text ID; both maps hold the same objects.
	/// </summary>
	public class EventNationPool : TableLoaderSingle< EventNationPool >
	{
		private SortedDictionary< int, EventNation > listInt = null;
		private SortedDictionary< string, EventNation > listStr = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, EventNation >();
			listStr = new SortedDictionary< string, EventNation >();
			this.paths.Add( "Table/Server/EventWorldList" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, EventNation > pair in listStr )
				{
					pair.Value.Dispose();
				}

				listStr.Clear();
				listStr = null;
				listInt.Clear();
				listInt = null;
			}
		}

		/// <summary>
		/// Yields in ascending numeric ID order; asserts and yields nothing when empty or
		/// destroyed.
		/// </summary>
		public override IEnumerator GetEnumerator()
		{
			if ( null == listInt || listInt.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< int, EventNation > pair in listInt )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Asserts on a missing ID and returns false with flyweight left null.
		/// </summary>
		public bool Get( string ID, out EventNation flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find event nation : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out EventNation flyweight )
		{
			if ( false == listInt.TryGetValue( IDnum, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find event nation : " + IDnum );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		/// <summary>
		/// A repeated numeric or text ID makes Dictionary.Add throw, so IDs must be unique.
		/// </summary>
		private void Load( CSVRow row )
		{
			EventNation flyweight = new EventNation();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			foreach ( EventNation flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
