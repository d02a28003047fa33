using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Pool of achievements, indexed by numeric and by text ID; both maps hold the same objects.
	/// </summary>
	public class AchievePool : TableLoaderSingle< AchievePool >
	{
		private SortedDictionary< int, Achieve > listInt = null;
		private SortedDictionary< string, Achieve > listStr = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, Achieve >();
			listStr = new SortedDictionary< string, Achieve >();
			this.paths.Add( Consts.achievePath );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, Achieve > pair in listStr )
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

			foreach ( KeyValuePair< int, Achieve > pair in listInt )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Asserts on a missing ID and returns false with flyweight left null.
		/// </summary>
		public bool Get( string ID, out Achieve flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find achieve : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out Achieve flyweight )
		{
			if ( false == listInt.TryGetValue( IDnum, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find achieve : " + IDnum );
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
			Achieve flyweight = new Achieve();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			foreach ( Achieve flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
