/*
 * Loads mission definitions from Table/Server/Mission into a singleton pool keyed by id. In the
 * Link pass each mission is linked, then handed to the Bag.Mission instance through InitalCreate,
 * so mission instances are created from every definition loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RALNEZO.Content.Instance.Bag;

using Delegator = RALNEZO.Delegator; // Use functor class
using Evaluation = RALNEZO.Evaluation; // Use Assert const;

namespace RALNEZO.Content.Flyweight {
	public class MainMissionPool : TableLoaderSingle<MainMissionPool> {
		private Dictionary<string,Mission> listStr;

		public override int Count { get { if (listStr == null) return 0; return listStr.Count; } }

		void Awake ()	{
			listStr = new Dictionary<string,Mission> ();

			paths.Add ("Table/Server/Mission");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			// No null check here: listStr is created in Awake and never cleared, since _OnDestroy
			// does nothing.
			if (listStr.Count == 0) {
				Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
				yield break;
			}

			foreach( var item in listStr ) {
				Mission flyweight = item.Value;
				yield return flyweight;
			}
		}

		public bool Get(string ID, out Mission mainMission) {
			if (!listStr.TryGetValue (ID, out mainMission)) {
				// A missing id asserts and returns false with mainMission null.
				Evaluation.ASSERT (false, "[RALNEZO] Cannot find MainMission : " + ID);
				return false;
			}
			return true;
		}

		void Load(CSVRow row) {
			var item = new Mission();
			item.Load(row);
			// A repeated id is logged as a warning just before Dictionary.Add throws
			// ArgumentException for it.
			if( listStr.ContainsKey(item.ID) )
				Dev.Log.Warning ("ID : "+item.ID);
			listStr.Add (item.ID, item);
		}

		void Link() {
			foreach( Mission item in this ) {
				item.Link();
				// Runs right after each mission's own Link, in the Dictionary's enumeration order.
				RALNEZO.Content.Instance.Bag.Mission.Inst.InitalCreate (item);
			}
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
