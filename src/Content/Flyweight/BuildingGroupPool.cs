/*
 * Singleton pool that loads the building group table and keys groups by id in an unsorted
 * Dictionary. Awake registers the table path and hands Load and Link to DoLoad; Load runs once per
 * row and Link runs once over all groups. A row that repeats an id is fed into the existing group
 * instead of creating a new one.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// BuildingGroupPool
	/// </summary>
	public class BuildingGroupPool : TableLoaderSingle<BuildingGroupPool> {
		private Dictionary<string, BuildingGroup> listStr;
		public override int Count { get { return null == listStr ? 0 : listStr.Count; } }
		
		private void Awake() {
			listStr = new Dictionary<string, BuildingGroup>();

			paths.Add( "Table/Server/BuildingGroup" );
			DoLoad( Load, Link );
		}

		protected override void _OnDestroy() {
			if( null != listStr ) {
				foreach( KeyValuePair<string, BuildingGroup> pair in listStr ) {
					BuildingGroup group = pair.Value;
					group.Dispose();
				}
				listStr.Clear();
				listStr = null;
			}
		}

		/// <summary>
		/// Asserts and yields nothing when the pool is empty or destroyed; Link walks the groups
		/// through this enumerator.
		/// </summary>
		public override IEnumerator GetEnumerator() {
			if( null == listStr || listStr.Count == 0 ) {
				Evaluation.ASSERT( false, "[RALNEZO] flyweight list is empty." );
				yield break;
			}

			foreach( KeyValuePair<string, BuildingGroup> pair in listStr ) {
				BuildingGroup flyweight = pair.Value;
				yield return flyweight;
			}
		}

		/// <summary>
		/// On an unknown id this returns false, leaves group null and raises an assertion.
		/// </summary>
		public bool Get( string ID, out BuildingGroup group ) {
			if( !listStr.TryGetValue( ID, out group ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find Building group : " + ID );
				return false;
			}

			return true;
		}

		private void Load( CSVRow row ) {
			BuildingGroup pack;
			// The lookup uses row.ID, but the add uses pack.ID, which BuildingGroup.Load read from
			// the id column.
			if( !listStr.TryGetValue( row.ID, out pack ) ) {
				pack = new BuildingGroup();
				pack.Load( row );
				listStr.Add( pack.ID, pack );
			}
			else
				pack.Load( row );
		}

		private void Link() {
			foreach( BuildingGroup entity in this )
				entity.Link();
		}
	}
}
