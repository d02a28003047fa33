using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Pool of event stages, indexed by numeric and by text ID; both maps hold the same objects.
	/// </summary>
	public class EventStagePool : TableLoaderSingle< EventStagePool >
	{
		private SortedDictionary< int, EventStage > listInt = null;
		private SortedDictionary< string, EventStage > listStr = null;

		#region Overrides

		public override int Count { get { return null != listInt ? listInt.Count : 0; } }

		void Awake()
		{
			listInt = new SortedDictionary< int, EventStage >();
			listStr = new SortedDictionary< string, EventStage >();
			this.paths.Add( Consts.TablePath.eventStage );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, EventStage > pair in listStr )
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

			foreach ( KeyValuePair< int, EventStage > pair in listInt )
			{
				yield return pair.Value;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Asserts on a missing ID and returns false with flyweight left null.
		/// </summary>
		public bool Get( string ID, out EventStage flyweight )
		{
			if ( false == listStr.TryGetValue( ID, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find event stage : " + ID );
				return false;
			}

			return true;
		}

		public bool Get( int IDnum, out EventStage flyweight )
		{
			if ( false == listInt.TryGetValue( IDnum, out flyweight ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find event stage : " + IDnum );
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
			EventStage flyweight = new EventStage();
			flyweight.Load( row );

			listInt.Add( flyweight.IDNum, flyweight );
			listStr.Add( flyweight.ID, flyweight );
		}

		private void Link()
		{
			foreach ( EventStage flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
