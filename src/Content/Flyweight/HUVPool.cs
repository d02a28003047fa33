using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Pool of HUV kinds, indexed by numeric and by text ID; both maps hold the same objects.
	/// </summary>
	public class HUVPool : TableLoaderSingle< HUVPool >
	{
		private SortedDictionary< int, HUV > listInt = null;
		private SortedDictionary< string, HUV > listStr = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, HUV >();
			listStr = new SortedDictionary< string, HUV >();
			this.paths.Add( Consts.TablePath.huv );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, HUV > pair in listStr )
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

			foreach ( KeyValuePair< int, HUV > pair in listInt )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Asserts on a missing ID and returns false with huv left null.
		/// </summary>
		public bool Get( string ID, out HUV huv )
		{
			if ( false == listStr.TryGetValue( ID, out huv ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find HUV : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out HUV huv )
		{
			if ( false == listInt.TryGetValue( IDnum, out huv ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find HUV : " + IDnum );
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
			HUV flyweight = new HUV();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			foreach ( HUV flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
