/*
 * Loads loading-screen tips from Table/Server/LoadingTip, then serves a random tip description.
 * Rows first collect in a staging list, and the Link pass localizes their name and desc. When the
 * loading step reaches Finished0, the staging list is frozen into an array and dropped. Until
 * then, Get and the enumerator see no tips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class
using Random = UnityEngine.Random; // Use Random class

namespace RALNEZO.Content.Flyweight {
	public class LoadingTip : IFlyweight {
		protected string name;
		protected bool support;
		protected string desc;

		public string Name { get { return name; } }
		public bool Support { get { return support; } }
		public string Desc { get { return desc; } }

		public override void Dispose() {
		}

		public static LoadingTipPool POOL { get { return LoadingTipPool.Inst; } }

		public void Load(CSVRow row) {
			row.Get ("id", out id);
			// idnum is read alongside the string id.
			row.Get ("idnum", out idNum);
			row.Get ("name", out name);
			row.Get ("support", out support);
			row.Get ("desc", out desc);
		}

		/// <summary>
		/// The name and desc columns hold localize keys, replaced here with their localized text.
		/// </summary>
		public void Link() {
			Localize.Set (ref name);
			Localize.Set (ref desc);
		}
	}

	public class LoadingTipPool : TableLoaderSingle<LoadingTipPool> {
		LoadingTip[] list;
		/// <summary>
		/// Staging list filled during Load. OnCompleted copies it into list and sets it to null.
		/// </summary>
		List<LoadingTip> tmpList;

		public override int Count { get { if (list == null) return 0; return list.Length; } }

		void Awake ()	{
			tmpList = new List<LoadingTip> (1024);

			paths.Add ("Table/Server/LoadingTip");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link), new Delegator.LoadingStep(OnCompleted));
		}

		protected override void _OnDestroy () {
			if (list != null) {
				foreach(var item in list) {
					item.Dispose();
				}
				list = null;
			}
			tmpList = null;
		}

		/// <summary>
		/// Returns the desc of a uniformly random tip; Random.Range with int arguments excludes the
		/// upper bound, so the index stays within 0..Length-1. Returns an empty string before
		/// loading completes or when the table is empty.
		/// </summary>
		public string Get() {
			if (list == null || list.Length == 0)
				return string.Empty;

			int randIdx = Random.Range (0, list.Length);
			var item = list [randIdx];
			return item.Desc;
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			if (list == null || list.Length == 0) {
				Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
				yield break;
			}
			foreach( LoadingTip flyweight in list ) {
				yield return flyweight;
			}
		}

		void Load(CSVRow row) {
			var item = new LoadingTip();
			item.Load(row);
			tmpList.Add (item);
		}

		/// <summary>
		/// Walks tmpList rather than the pool's enumerator, because list is not built until
		/// OnCompleted.
		/// </summary>
		void Link() {
			foreach( LoadingTip item in tmpList ) {
				item.Link();
			}
		}

		/// <summary>
		/// Only the Finished0 step freezes the tips; other steps leave everything as is.
		/// </summary>
		void OnCompleted(Loading.Step step) {
			if (step == Loading.Step.Finished0) {
				list = tmpList.ToArray ();
				tmpList = null;
			}
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
