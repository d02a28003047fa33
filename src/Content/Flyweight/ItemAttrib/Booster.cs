/*
 * Holds booster colour attributes, read from Table/Server/ItemBoosterAttb into a singleton pool
 * keyed by id. Item.Link fetches one by the item's id through Get. Count reports 0 and the
 * enumerator yields nothing whatever rows were loaded, so the Link loop visits no entry. Entries
 * are reached only through Get.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight.ItemAttrib {
	public class Booster : RALNEZO.Content.Flyweight.Item.AttributeEx{
		public Color color;

		public void Dispose () {
		}

		// Pool assessor
		public static BoosterPool POOL { get { return BoosterPool.Inst; } }
		/// <summary>
		/// Reads only the id and color columns.
		/// </summary>
		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("color", out color);
		}

		public void Link() {
		}
	}

	public class BoosterPool : TableLoaderSingle<BoosterPool> {
		void Load(CSVRow row) {
			Booster item = new Booster ();
			item.Load (row);
			// A repeated id makes SortedDictionary.Add throw ArgumentException.
			listStr.Add (item.ID, item);
		}

		private SortedDictionary<string,Booster> listStr;

		void Awake ()	{
			listStr = new SortedDictionary<string,Booster> ();

			paths.Add ("Table/Server/ItemBoosterAttb");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			yield break;
		}

		public override int Count { get { return 0; } }

		protected override void _OnDestroy() {
			if (listStr != null) {
				listStr.Clear ();
				listStr = null;
			}
		}

		/// <summary>
		/// On a miss, Get asserts and leaves booster null; the other overload does the same and
		/// returns null.
		/// </summary>
		public bool Get(string ID, out Booster booster)	{
			if(listStr.TryGetValue (ID, out booster) )
				return true;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find booster : "+ ID);
			return false;
		}

		public Booster Get(string ID) {
			Booster booster;

			if(listStr.TryGetValue (ID, out booster) )
				return booster;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find booster : "+ ID);
			return null;
		}

		void Link() {
			foreach( Booster booster in this ) {
				booster.Link();
			}
		}
	}
}
