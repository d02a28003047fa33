/*
 * Keeps all Quest table rows as Quest objects in a map sorted by string ID. Awake sets up the map
 * and hands Load and Link to DoLoad. Load parses a row and stores it, and Link runs each quest's
 * localization in key order. Get asserts and returns false with a null quest when the ID is
 * unknown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class QuestPool : TableLoaderSingle<QuestPool>
	{
		private SortedDictionary< string, Quest >				listStr = null;

		#region Overrides

		/// <summary>
		/// Zero after destruction, when the map is gone.
		/// </summary>
		public override int Count { get { return null != listStr ? listStr.Count : 0; } }

		void Awake()
		{
			listStr					= new SortedDictionary< string, Quest >();

			this.paths.Add( "Table/Server/Quest" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != listStr )
			{
				foreach ( KeyValuePair< string, Quest > pair in listStr )
				{
					Quest flyweight = pair.Value;
					flyweight.Dispose();
				}

				listStr.Clear();
				listStr = null;
			}
		}

		public override IEnumerator GetEnumerator()
		{
			// Guards against a destroyed or empty pool: the assert fires and iteration ends at
			// once.
			if ( null == listStr || listStr.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< string, Quest > pair in listStr )
			{
				Quest flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Get instance by id.
		/// </summary>
		public bool Get( string ID, out Quest entity )
		{
			if ( false == listStr.TryGetValue( ID, out entity ) )
			{
				Evaluation.ASSERT( false, "[DC] Cannot find quest : " + ID );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			Quest quest = new Quest();
			quest.Load( row );

			// Quest IDs must be unique; Add throws on a repeat.
			listStr.Add( quest.ID, quest );
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( Quest quest in this )
			{
				quest.Link();
			}
		}
	}
}
