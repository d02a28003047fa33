/*
 * Singleton pool that loads the car decal id table into a sorted dictionary keyed by id. Awake
 * registers the path and calls DoLoad with Load per row and Link afterwards. Two lookups are
 * offered: the bool overload fails quietly, while the returning overload asserts and gives null.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// DecalCarIDHelperPool
	/// </summary>
	public class DecalCarIDHelperPool : TableLoaderSingle<DecalCarIDHelperPool> {
		private SortedDictionary<string, DecalCarIDHelper> list;
		public override int Count { get { return null == list ? 0 : list.Count; } }
		
		private void Awake() {
			list = new SortedDictionary<string, DecalCarIDHelper>();

			paths.Add( "Table/Server/DecalCarIDHelper" );
			DoLoad( Load, Link );
		}

		protected override void _OnDestroy() {
			if( null != list ) {
				foreach( KeyValuePair<string, DecalCarIDHelper> pair in list ) {
					DecalCarIDHelper flyweight = pair.Value;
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

			foreach( KeyValuePair<string, DecalCarIDHelper> pair in list ) {
				DecalCarIDHelper flyweight = pair.Value;
				yield return flyweight;
			}
		}

		/// <summary>
		/// On a miss this returns false with entity null, without raising an assertion.
		/// </summary>
		public bool Get( string ID, out DecalCarIDHelper entity ) {
			if( !list.TryGetValue( ID, out entity ) )
				return false;

			return true;
		}
	public DecalCarIDHelper Get( string ID ) {
		DecalCarIDHelper e = null;
		if( !list.TryGetValue( ID, out e ) ) {
			Evaluation.ASSERT( false, "[RALNEZO] Cannot find decalCarID : " + ID );
			return null;
		}
		return e;
	}

		private void Load( CSVRow row ) {
			DecalCarIDHelper entity;
			// A repeated id reloads the existing helper, so the later row's name replaces the
			// earlier one.
			if( !list.TryGetValue( row.ID, out entity ) ) {
				entity = new DecalCarIDHelper();
				entity.Load( row );
				list.Add( entity.ID, entity );
			}
			else
				entity.Load( row );
		}

		private void Link() {
			foreach( DecalCarIDHelper entity in this )
				entity.Link();
		}
	}
}
