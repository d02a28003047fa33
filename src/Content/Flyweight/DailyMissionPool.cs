/*
 * Singleton pool that loads the daily mission table into a Dictionary of Mission flyweights keyed
 * by id, through DoLoad with Load per row and Link afterwards. Each row makes a new Mission, so a
 * repeated id makes Add throw. _OnDestroy leaves the missions and the dictionary in place.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// DailyMissionPool
	/// </summary>
	public class DailyMissionPool : TableLoaderSingle<DailyMissionPool> {
		private Dictionary<string, Mission> listStr;
		public override int Count { get { return null == listStr ? 0 : listStr.Count; } }

		private void Awake() {
			listStr = new Dictionary<string, Mission>();

			paths.Add( "Table/Server/DailyMission" );
			DoLoad( Load, Link );
		}

		protected override void _OnDestroy() {
		}

		public override IEnumerator GetEnumerator() {
			// Asserts and yields nothing when no mission was loaded; Link reaches the missions
			// through this enumerator.
			if( listStr.Count == 0 ) {
				Evaluation.ASSERT( false, "[RALNEZO] flyweight list is empty." );
				yield break;
			}

			foreach( KeyValuePair<string, Mission> pair in listStr ) {
				Mission flyweight = pair.Value;
				yield return flyweight;
			}
		}

		public bool Get( string ID, out Mission dailyMission ) {
			// On an unknown id this returns false, leaves dailyMission null and asserts.
			if( !listStr.TryGetValue( ID, out dailyMission ) ) {
				Evaluation.ASSERT( false, "[RALNEZO] Cannot find DailyMission : " + ID );
				return false;
			}
			
			return true;
		}

		private void Load( CSVRow row ) {
			Mission dailyMission = new Mission();
			dailyMission.Load( row );
			listStr.Add( dailyMission.ID, dailyMission );
		}

		private void Link() {
			foreach( Mission mission in this )
				mission.Link();
		}
	}
}
