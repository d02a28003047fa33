/*
 * Loads item-set definitions from Table/Server/ItemSet into a singleton pool keyed by id.
 * Item.Link uses the pool to attach a set to each item that names one. Each set keeps its option
 * text raw during Load and turns it into an Option.Value during the Link pass. Enumeration order
 * follows the Dictionary and is not sorted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight {
	// for Item's itemSetFly attribute
	public class ItemSet : IFlyweight {

		protected Option.Value? option;
		public Option.Value? Option { get { return option; } }

		protected string optionTmp;

		public override void Dispose() {
			
		}

		public static ItemSetPool POOL { get { return ItemSetPool.Inst; } }


		/// <summary>
		/// Keeps the option column as raw text until Link.
		/// </summary>
		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("option", out optionTmp);
		}

		/// <summary>
		/// Builds the option value once all rows are in, then drops the raw text.
		/// </summary>
		public void Link() {
			option = new Option.Value(optionTmp);
			optionTmp = null;
		}
	}

	public class ItemSetPool : TableLoaderSingle<ItemSetPool> {
		private Dictionary<string,ItemSet> listStr;
		// Iterator
		public override IEnumerator GetEnumerator () {
			if (listStr == null || listStr.Count == 0) {
				Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
				yield break;
			}
			foreach( var item in listStr ) {
				yield return item.Value;
			}
		}

		void Awake ()	{
			listStr = new Dictionary<string,ItemSet> ();

			paths.Add ("Table/Server/ItemSet");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}


		public override int Count { get { return listStr.Count; } }
		/// <summary>
		/// A missing id logs a warning and returns null; Item.Link stores that null as the item's
		/// set.
		/// </summary>
		public ItemSet Get(string ID) {
			ItemSet item = null;
			if( listStr.TryGetValue (ID, out item) )
				return item;
			Dev.Log.Warning("[RALNEZO] Cannot find itemSet : "+ ID);
			return null;
		}

		protected override void _OnDestroy () {
			if (listStr != null) {
				listStr.Clear ();
				listStr = null;
			}
		}

		void Load(CSVRow row) {
			ItemSet item = new ItemSet ();
			item.Load (row);
			// Dictionary.Add throws ArgumentException on a repeated id.
			listStr.Add (item.ID, item);
		}

		void Link() {
			foreach( ItemSet item in this ) {
				item.Link();
			}
		}
	}
}
