/*
 * Singleton pool that loads the decal id table into a sorted dictionary keyed by id. Awake
 * registers the path and calls DoLoad with Load per row and Link afterwards. The bool lookup fails
 * quietly, while the returning lookup asserts and gives null.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// DecalIDHelperPool
	/// </summary>
	public class DecalIDHelperPool : TableLoaderSingle<DecalIDHelperPool> {
		private SortedDictionary<string, DecalIDHelper> list;
		public override int Count { get { return null == list ? 0 : list.Count; } }
		
		private void Awake() {
			list = new SortedDictionary<string, DecalIDHelper>();

			paths.Add( "Table/Server/DecalIDHelper" );
			DoLoad( Load, Link );
		}

		protected override void _OnDestroy() {
			if( null != list ) {
				foreach( KeyValuePair<string, DecalIDHelper> pair in list ) {
					DecalIDHelper flyweight = pair.Value;
					flyweight.Dispose();
				}
				list.Clear();
				list = null;
			}
		}

		/// <summary>
		/// Yields helpers in ascending id order; asserts and yields nothing when the pool is empty.
		/// </summary>
		public override IEnumerator GetEnumerator() {
			if( null == list || list.Count == 0 ) {
				Evaluation.ASSERT( false, "[RALNEZO] flyweight list is empty." );
				yield break;
			}

			foreach( KeyValuePair<string, DecalIDHelper> pair in list ) {
				DecalIDHelper flyweight = pair.Value;
				yield return flyweight;
			}
		}

		/// <summary>
		/// On a miss this returns false with entity null, without raising an assertion.
		/// </summary>
		public bool Get( string ID, out DecalIDHelper entity ) {
			if( !list.TryGetValue( ID, out entity ) )
				return false;

			return true;
		}
	public DecalIDHelper Get( string ID ) {
		DecalIDHelper e = null;
		if( !list.TryGetValue( ID, out e ) ) {
			Evaluation.ASSERT( false, "[RALNEZO] Cannot find decalID : " + ID );
			return null;
		}
		return e;
	}

		private void Load( CSVRow row ) {
			DecalIDHelper entity;
			// A repeated id reloads the existing helper, so the later row's name overwrites the
			// earlier one.
			if( !list.TryGetValue( row.ID, out entity ) ) {
				entity = new DecalIDHelper();
				entity.Load( row );
				list.Add( entity.ID, entity );
			}
			else
				entity.Load( row );
		}

		private void Link() {
			foreach( DecalIDHelper entity in this )
				entity.Link();
		}
	}
}
