/*
 * Nation flyweight whose row reading is entirely INation.Load and whose link step does nothing;
 * POOL returns NormalNationPool.Inst.
 */
using UnityEngine;

using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight {
	// for NationLoad
	public class NormalNation : INation {
		public static NormalNationPool POOL { get { return NormalNationPool.Inst; } }

		public override void Load(CSVRow row) {
			base.Load (row);
		}

		public override void Link() {
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
