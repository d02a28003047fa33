/*
 * Describes where a decal sits, in one of two forms: a single DecalPos of part, flip, scale,
 * translate and rotation read from a table row, or a dictionary of DecalPos arrays copied in by
 * name. The two Load overloads are independent: the row overload fills DecalPosInfo and the
 * dictionary overload fills DecalList. Link and Dispose do nothing.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	public partial class DecalInfo : IFlyweight {
		public struct DecalPos {
			public int decalPart;
			public Vector2 flip;
			public Vector2 scale;
			public Vector2 translate;
			public float rotation;
		}
		private Dictionary<string, DecalPos[]> decalList;
		private DecalPos decalPos;

		public DecalInfo() {
		}

		public DecalPos DecalPosInfo { get { return decalPos; } }
		public Dictionary<string, DecalPos[]> DecalList { get { return decalList; } }

		public override void Dispose() {
		}

		public static DecalInfoPool POOL { get { return TableLoaderSingle<DecalInfoPool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "stickerPart", out decalPos.decalPart );

			string decalvar = string.Empty;

			row.Get( "flip", out decalvar );
			// Flip, scale and translate are read as strings and handed to GetValue, each with its
			// own factor: 1 for flip, 0.01 for scale and 0.001 for translate. Rotation is read as
			// a float directly.
			GetValue( decalvar, out decalPos.flip, 1.0f );

			row.Get( "scale", out decalvar );
			GetValue( decalvar, out decalPos.scale, 0.01f );

			row.Get( "rotation", out decalPos.rotation );

			row.Get( "translate", out decalvar );
			GetValue( decalvar, out decalPos.translate, 0.001f );
		}

		public void Load( Dictionary<string,DecalPos[]> list ) {
			// Makes a new dictionary on each call, replacing any earlier one. The DecalPos arrays
			// are references, so they are shared with the caller's dictionary rather than copied.
			decalList = new Dictionary<string, DecalPos[]>();
			foreach( KeyValuePair<string, DecalPos[]> pair in list )
				decalList.Add( pair.Key, pair.Value );
		}

		public void Link() {
		}
	}
}
