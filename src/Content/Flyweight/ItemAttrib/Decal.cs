/*
 * Holds decal attributes — a colour and a texture name — read from Table/Server/ItemDecalAttb into
 * a singleton pool keyed by id. Item.Link retrieves one per Decal item through Get. Count is fixed
 * at 0 and enumeration yields nothing, so the Link loop visits no entry. Lookups by id are the
 * only way in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight.ItemAttrib {
	public class Decal : RALNEZO.Content.Flyweight.Item.AttributeEx{
		public Color color;

		private string texture;
		public string ItemTexture { get { return texture; }}

		public void Dispose () {
		}

		// Pool assessor
		public static DecalPool POOL { get { return DecalPool.Inst; } }
		/// <summary>
		/// The texture column is exposed through ItemTexture; color is a public field.
		/// </summary>
		public void Load(CSVRow row) {
			row.Get ("id", out id);
			row.Get ("texture", out texture);
			row.Get ("color", out color);
		}

		public void Link() {
		}
	}

	public class DecalPool : TableLoaderSingle<DecalPool> {
		SortedDictionary<string,Decal> listStr;
		// Iterator
		public override IEnumerator GetEnumerator () {
			yield break;
		}

		public override int Count { get { return 0; } }

		/// <summary>
		/// A missing id asserts and yields false with decal null; the other overload returns null
		/// instead.
		/// </summary>
		public bool Get(string ID, out Decal decal) {
			if(listStr.TryGetValue (ID, out decal) )
				return true;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find decal : "+ ID);
			return false;
		}

		public Decal Get(string ID) {
			Decal decal;

			if(listStr.TryGetValue (ID, out decal) )
				return decal;

			Evaluation.ASSERT(false, "[RALNEZO] Cannot find decal : "+ ID);
			return null;
		}

		void Awake ()	{
			listStr = new SortedDictionary<string,Decal> ();

			paths.Add ("Table/Server/ItemDecalAttb");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			if (listStr != null) {
				listStr.Clear ();
				listStr = null;
			}
		}

		/// <summary>
		/// Duplicate ids throw from SortedDictionary.Add.
		/// </summary>
		void Load(CSVRow row) {
			Decal item = new Decal ();
			item.Load (row);
			listStr.Add (item.ID, item);
		}

		void Link() {
			foreach( Decal decal in this ) {
				decal.Link();
			}
		}
	}
}
