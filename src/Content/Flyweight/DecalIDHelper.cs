/*
 * Holds an id and a name read from one row of the decal id table; Load copies both columns, while
 * Link and Dispose do nothing.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// DecalIDHelper
	/// </summary>
	public class DecalIDHelper : IFlyweight {
		private string name;

		public DecalIDHelper() {
		}

		public string Name { get { return name; } }

		public override void Dispose() {
		}

		public static DecalIDHelperPool POOL { get { return TableLoaderSingle<DecalIDHelperPool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "id", out id );
			row.Get( "name", out name );
		}

		public void Link() {
		}
	}
}
