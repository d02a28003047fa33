/*
 * Maps localize ids to English and local text, and rewrites keys in place through the static Set.
 * The pool reads ten Table/Localize tables into one sorted map. A row whose id is already present
 * reloads the existing entry instead of adding a new one, so a later table's values replace an
 * earlier one's. Other flyweights call Set from their Link pass to turn name and desc keys into
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight {
	public class Localize : IFlyweight {
		private string eng;
		public string Eng { get { return eng; } }

		private string local;
		public string Local { get { return local; } }

		public override void Dispose() {
		}

		public static LocalizePool POOL { get { return LocalizePool.Inst; } }

		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("eng", out eng);
			row.Get ("local", out local);
		}

		public void Link() {
		}

		/// <summary>
		/// Treats str as an id. It prefers the local text, falls back to the English text, and
		/// falls back again to the id when both are empty. A missing id logs an error and leaves
		/// str as it was.
		/// </summary>
		public static void Set(ref string str, long? value = null) {
			Localize res;
			
			if (POOL.Get (str, out res)) {
				str = string.IsNullOrEmpty (res.Local) ? res.Eng : res.Local;

				if (string.IsNullOrEmpty (str))
					str = res.ID;
				// When a value is given, every "<value>" in the text becomes that number; 5 turns
				// "<value> left" into "5 left".
				if (value != null)
					str = str.Replace ("<value>", value.ToString());
			}
			else
				Dev.Log.Error ("Cannot find localizeID : " + str);
		}
	}

	public class LocalizePool : TableLoaderSingle<LocalizePool> {
		private SortedDictionary<string,Localize> list;

		// Property
		public override int Count { get { if (list == null) return 0; return list.Count; }}


		/// <summary>
		/// Tables are read in the listed order, which decides whose values stay when the same id
		/// appears in more than one of them.
		/// </summary>
		void Awake ()	{
			list = new SortedDictionary<string,Localize> ();

			paths.Add ("Table/Localize/Stage");
			paths.Add ("Table/Localize/Quest");
			paths.Add ("Table/Localize/Mission");
			paths.Add ("Table/Localize/Tutorial");
			paths.Add ("Table/Localize/Scenario");
			paths.Add ("Table/Localize/MessageBox");
			paths.Add ("Table/Localize/Item");
			paths.Add ("Table/Localize/LodingTip");
			paths.Add ("Table/Localize/Option");
			paths.Add ("Table/Localize/Character");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			if (list != null) {
				foreach(var pair in list) {
					Localize item = pair.Value;
					item.Dispose();
				}
				list.Clear ();
				list = null;
			}
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			if (list == null || list.Count == 0) {
				Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
				yield break;
			}
			foreach( var pair in list ) {
				Localize flyweight = pair.Value;
				yield return flyweight;
			}
		}

		/// <summary>
		/// Unlike the other overload, a miss here neither logs nor asserts; Set does its own error
		/// logging.
		/// </summary>
		public bool Get(string ID, out Localize entity) {
			if (!list.TryGetValue (ID, out entity))
				return false;
			return true;
		}

		public Localize Get(string ID) {
			Localize item = null;

			if (list.TryGetValue (ID, out item))
				return item;
			
			Evaluation.ASSERT (false, "[RALNEZO] Cannot find Localize : " + ID);
			return null;
		}

		/// <summary>
		/// Wraps the flyweight in a new Instance.Localize, or returns null after Get's assertion
		/// when the id is missing.
		/// </summary>
		public Instance.Localize Create(string ID) {
			var flyw = Get (ID);
			if (flyw == null)
				return null;
			return new Instance.Localize (flyw);
		}

		void Load(CSVRow row) {
			Localize item;
			// The existing-entry check uses row.ID, while a new entry is stored under the id that
			// Localize.Load reads from the "id" column.
			if (!list.TryGetValue (row.ID, out item)) {
				item = new Localize ();
				item.Load (row);
				list.Add (item.ID, item);
			}
			else
				item.Load (row);
		}

		void Link() {
			foreach( Localize item in this ) {
				item.Link();
			}
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
