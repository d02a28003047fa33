/*
 * Loads the RandomBox table but keeps only rows whose ID is exactly "rb_itembox" or contains
 * "rb_dailymission". Rows that share an ID feed the same RandomBox, each adding one drop, so a
 * box's drop list follows row order. Link then builds each box's chance totals, and Get asserts
 * and returns false for any box that was not kept.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class RandomBoxPool : TableLoaderSingle<RandomBoxPool>
	{
		private SortedDictionary< string, RandomBox >				list = null;

		#region Overrides

		/// <summary>
		/// Zero after destruction.
		/// </summary>
		public override int Count { get { return null != list ? list.Count : 0; } }

		void Awake()
		{
			list	= new SortedDictionary< string, RandomBox >();

			this.paths.Add( "Table/Server/RandomBox" );

			DoLoad( this.Load, this.Link, null );
		}

		protected override void _OnDestroy()
		{
			if ( null != list )
			{
				foreach ( KeyValuePair< string, RandomBox > pair in list )
				{
					RandomBox flyweight = pair.Value;
					flyweight.Dispose();
				}

				list.Clear();
				list = null;
			}
		}

		public override IEnumerator GetEnumerator()
		{
			if ( null == list || list.Count == 0 )
			{
				Evaluation.ASSERT( false, "[DC] flyweight list is empty." );
				yield break;
			}

			foreach ( KeyValuePair< string, RandomBox > pair in list )
			{
				RandomBox flyweight = pair.Value;
				yield return flyweight;
			}
		}

		#endregion Overrides

		#region Custom Methods

		/// <summary>
		/// Get instance by id.
		/// </summary>
		public bool Get( string ID, out RandomBox entity )
		{
			if ( false == list.TryGetValue( ID, out entity ) )
			{
				Evaluation.ASSERT( false,
					"[DC] Cannot find randombox : " + ID + " ( 클라이언트는 rb_itembox와 rb_dailymission만 로드 )" );
				return false;
			}

			return true;
		}

		#endregion Custom Methods

		private void Load( CSVRow row )
		{
			// All other boxes are skipped before any object is made, so Get fails for them.
			if ( "rb_itembox" != row.ID &&
				false == row.ID.Contains( "rb_dailymission") )
			{
				return;
			}

			RandomBox randomBox;

			// The first row of a box creates it, and later rows with that ID add drops to it.
			if ( false == list.TryGetValue( row.ID, out randomBox ) )
			{
				randomBox = new RandomBox();
				randomBox.Load( row );
				list.Add( randomBox.ID, randomBox );
			}
			else
			{
				randomBox.Load( row );
			}
		}

		private void Link()
		{
			// iFlyweight.Link()
			foreach ( RandomBox flyweight in this )
			{
				flyweight.Link();
			}
		}
	}
}
