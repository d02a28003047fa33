/*
 * Holds light colour attributes, read from Table/Server/ItemLightAttb into a singleton pool keyed
 * by id. Item.Link picks the entry matching a Light item's id. Count returns 0 and the enumerator
 * yields nothing regardless of contents, so the Link loop touches no entry. Get is the only access
 * path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight.ItemAttrib {
	public class Light : RALNEZO.Content.Flyweight.Item.AttributeEx{
		public Color color;
		public Color Color { get { return color; } }

		public void Dispose () {
		}

		// Pool assessor
		public static LightPool POOL { get { return LightPool.Inst; } }
		/// <summary>
		/// Reads the id and color columns; color is exposed both as a field and as the Color
		/// property.
		/// </summary>
		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("color", out color);
		}

		public void Link() {
		}
	}

	public class LightPool : TableLoaderSingle<LightPool> {
		private SortedDictionary<string,Light> listStr;
		// Iterator
		public override IEnumerator GetEnumerator () {
			yield break;
		}

		public override int Count { get { return 0; } }

		/// <summary>
		/// A missing id asserts; this overload returns false, and the next returns null.
		/// </summary>
		public bool Get(string ID, out Light light) {
			if(listStr.TryGetValue (ID, out light) )
				return true;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find light : "+ ID);
			return false;
		}

		public Light Get(string ID) {
			Light light;

			if(listStr.TryGetValue (ID, out light) )
				return light;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find light : "+ ID);
			return null;
		}

		void Awake ()	{
			listStr = new SortedDictionary<string,Light> ();

			paths.Add ("Table/Server/ItemLightAttb");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			if (listStr != null) {
				listStr.Clear ();
				listStr = null;
			}
		}

		/// <summary>
		/// A repeated id throws from SortedDictionary.Add.
		/// </summary>
		void Load(CSVRow row) {
			Light item = new Light ();
			item.Load (row);
			listStr.Add (item.ID, item);
		}

		void Link() {
			foreach( Light light in this ) {
				light.Link();
			}
		}
	}
}
