/*
 * Holds paint colour attributes, read from Table/Server/ItemPaintAttb into a singleton PaintPool
 * keyed by id. Item.Link reaches it through PaintPool.Inst to fill a Paint item's attribute. Count
 * is 0 and the enumerator is empty whatever was loaded, so the Link loop visits nothing. Entries
 * are reached only through Get.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight.ItemAttrib {
	public class Paint : RALNEZO.Content.Flyweight.Item.AttributeEx{
		public Color color;
		public Color Color { get { return color; } }

		public void Dispose () {
		}

		// Pool assessor
		public static LightPool POOL { get { return LightPool.Inst; } }
		/// <summary>
		/// Reads the id and color columns only.
		/// </summary>
		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("color", out color);
		}

		public void Link() {
		}
	}

	public class PaintPool: TableLoaderSingle<PaintPool> {
		private SortedDictionary<string,Paint> listStr;
		// Iterator
		public override IEnumerator GetEnumerator () {
			yield break;
		}

		public override int Count { get { return 0; } }

		/// <summary>
		/// A missing id asserts; paint is null afterwards.
		/// </summary>
		public bool Get(string ID, out Paint paint) {
			if(listStr.TryGetValue (ID, out paint) )
				return true;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find paint : "+ ID);
			return false;
		}

		public Paint Get(string ID) {
			Paint paint = null;

			if(listStr.TryGetValue (ID, out paint) )
				return paint;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find paint : "+ ID);
			return null;
		}

		void Awake ()	{
			listStr = new SortedDictionary<string,Paint> ();

			paths.Add ("Table/Server/ItemPaintAttb");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			if (listStr != null) {
				listStr.Clear ();
				listStr = null;
			}
		}

		/// <summary>
		/// Two rows with the same id make SortedDictionary.Add throw.
		/// </summary>
		void Load(CSVRow row) {
			Paint item = new Paint ();
			item.Load (row);
			listStr.Add (item.ID, item);
		}

		void Link() {
			foreach( Paint paint in this ) {
				paint.Link();
			}
		}
	}
}
