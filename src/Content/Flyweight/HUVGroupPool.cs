using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Pool of HUV groups, indexed by numeric and by text ID; both maps hold the same objects.
	/// </summary>
	public class HUVGroupPool : TableLoaderSingle< HUVGroupPool >
	{
		private SortedDictionary< int, HUVGroup > listInt = null;
		private SortedDictionary< string, HUVGroup > listStr = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, HUVGroup >();
			listStr = new SortedDictionary< string, HUVGroup >();
			this.paths.Add( Consts.TablePath.huvGroup );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, HUVGroup > pair in listStr )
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

			foreach ( KeyValuePair< int, HUVGroup > pair in listInt )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Asserts on a missing ID and returns false with group left null.
		/// </summary>
		public bool Get( string ID, out HUVGroup group )
		{
			if ( false == listStr.TryGetValue( ID, out group ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find HUV group : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out HUVGroup group )
		{
			if ( false == listInt.TryGetValue( IDnum, out group ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find HUV group : " + IDnum );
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
			HUVGroup flyweight = new HUVGroup();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			foreach ( HUVGroup flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
