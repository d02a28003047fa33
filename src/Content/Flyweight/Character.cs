/*
 * Read-only record of one character's table row: id, idnum, name, profile, support, image, driver,
 * a free flag and a cash price. Load fills the fields from a row. Link runs after every row has
 * been read: it attaches the CharacterUpgrade with the same id and passes name and profile through
 * Localize. The skill maxima and per-level stats are forwarded to that upgrade object, so they
 * depend on Link having found one.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// Character
	/// </summary>
	public class Character : IFlyweight {
		protected string name;
		protected string profile;
		protected bool support;
		protected string image;
		protected string driver;
		protected bool firstfree;
		protected int priceCash;
		protected CharacterUpgrade upgradeFly;

		public Character() {
		}

		/// <summary>
		/// Resolves the Character flyweight behind several content kinds: the flyweight itself, an
		/// instance Character through its stock, or an account through its character's stock. Any
		/// other type, or an account without a character, gives null.
		/// </summary>
		public static Character Extract( IContent iContent ) {
			Character t = null;
			if( iContent is Character )
				t = iContent as Character;
			else if( iContent is RALNEZO.Content.Instance.Character ) {
				RALNEZO.Content.Instance.Character p = iContent as RALNEZO.Content.Instance.Character;
				if( null != p )
					t = p.stock.flyweight;
			}
			else if( iContent is RALNEZO.Content.Instance.OtherAccount ) {
				RALNEZO.Content.Instance.OtherAccount other = iContent as RALNEZO.Content.Instance.OtherAccount;
				if( null != other && null != other.character )
					t = other.character.stock.flyweight;
			}
			else if( iContent is RALNEZO.Content.Instance.MyAccount ) {
				RALNEZO.Content.Instance.MyAccount my = iContent as RALNEZO.Content.Instance.MyAccount;
				if( null != my && null != my.character )
					t = my.character.stock.flyweight;
			}
			return t;
		}

		/// <summary>
		/// name
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// profile
		/// </summary>
		public string Profile { get { return profile; } }

		/// <summary>
		/// support
		/// </summary>
		public bool Support { get { return support; } }

		/// <summary>
		/// image
		/// </summary>
		public string Image { get { return image; } }

		/// <summary>
		/// driver
		/// </summary>
		public string Driver { get { return driver; } }

		/// <summary>
		/// firstfree
		/// </summary>
		public bool Firstfree { get { return firstfree; } }
		
		/// <summary>
		/// price_cash
		/// </summary>
		public int PriceCash { get { return priceCash; } }

		public CharacterUpgrade UpgradeFly { get { return upgradeFly; } }
		/// <summary>
		/// Reads through upgradeFly, which is null until Link runs and stays null if the upgrade
		/// pool has no entry for this id.
		/// </summary>
		public Option.Value MaxSkill1 { get { return upgradeFly.MaxSkill1; } }
		public Option.Value MaxSkill2 { get { return upgradeFly.MaxSkill2; } }

		public override void Dispose() {
		}

		public static CharacterPool POOL { get { return TableLoaderSingle<CharacterPool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "id", out id );
			row.Get( "idnum", out idNum );
			row.Get( "name", out name );
			row.Get( "profile", out profile );
			row.Get( "support", out support );
			row.Get( "image", out image );
			row.Get( "driver", out driver );
			row.Get( "firstfree", out firstfree );
			row.Get( "price_cash", out priceCash );
		}

		public void Link() {
			upgradeFly = null;
			// The field is cleared first, so a failed lookup leaves null and not an earlier
			// upgrade. The upgrade pool must already be loaded when this runs.
			CharacterUpgrade.POOL.Get( ID, out upgradeFly );

			Localize.Set( ref name, null );
			Localize.Set( ref profile, null );
		}

		/// <summary>
		/// level is 1-based: level 1 reads the first upgrade row.
		/// </summary>
		public Status GetStatWithSkill( int level ) {
			return upgradeFly.Get( level ).statWithSkill;
		}
		public Status GetStatWithoutSkill( int level ) {
			return upgradeFly.Get( level ).statRaw;
		}


	}
}
