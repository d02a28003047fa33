/*
 * Holds an id and a name read from one row of the car decal id table; Load copies both columns,
 * while Link and Dispose do nothing.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// DecalCarIDHelper
	/// </summary>
	public class DecalCarIDHelper : IFlyweight {
		private string name;

		public DecalCarIDHelper() {
		}

		public string Name { get { return name; } }

		public override void Dispose() {
		}

		public static DecalCarIDHelperPool POOL { get { return TableLoaderSingle<DecalCarIDHelperPool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "id", out id );
			row.Get( "name", out name );
		}

		public void Link() {
		}
	}
}
