/*
 * Registers Table/Server/Making for loading, but its per-row and link callbacks do nothing. Count
 * stays 0, and enumerating asserts and yields nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Delegator = RALNEZO.Delegator; // Use functor class
using Evaluation = RALNEZO.Evaluation; // Use Assert const;

namespace RALNEZO.Content.Flyweight {
	public class Making : TableLoaderSingle<Making> {
		public override int Count { get { return 0; } }

		// Iterator
		public override IEnumerator GetEnumerator () {
			Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
			yield break;
		}

		void Awake ()	{
			paths.Add ("Table/Server/Making");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		void Load(CSVRow row) {
		}

		void Link() {
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
