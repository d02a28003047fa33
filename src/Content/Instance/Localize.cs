/*
 * Builds a display string from a localization flyweight, then substitutes placeholder tags with
 * names looked up in the vehicle, item, localization and character pools. The text is resolved
 * once in the constructor; each Set call rewrites it, and ToString returns the result.
 */
using System.Collections.Generic;
using RALNEZO.Content.Flyweight;

namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Localize : IInstance
	{
		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public Localize( Flyweight.Localize localizeFly )
		{
			locale = GetEngOrLocal( localizeFly );
		}
		
		/// <summary>
		/// Replaces every occurrence of the tag; unrecognized tags leave the text unchanged.
		/// Example: text "Got &lt;ItemName&gt;" with Set("&lt;ItemName&gt;", id) puts the pooled
		/// item's Name in place of the tag. A nickname is inserted verbatim from the ID argument.
		/// </summary>
		public void Set( string tag, string ID )
		{
			switch( tag ) {
			case "<CarName>":
				Flyweight.Vehicle car = Flyweight.Vehicle.POOL.Get( ID );
				locale = locale.Replace( tag, car.Name );
				break;
			case "<ItemName>":
				Flyweight.Item item = Flyweight.Item.POOL.Get( ID );
				locale = locale.Replace( tag, item.Name );
				break;
			case "<MessageBoxString>":
				Flyweight.Localize inner = Flyweight.Localize.POOL.Get( ID );
				locale = locale.Replace( tag, GetEngOrLocal( inner ) );
				break;
			case "<CharacterName>":
				Flyweight.Character character = Flyweight.Character.POOL.Get( ID );
				locale = locale.Replace( tag, character.Name );
				break;
			case "<CharacterNickname>":
				locale = locale.Replace( tag, ID );
				break;
			}
		}

		string GetEngOrLocal( Flyweight.Localize localizeFly )
		{
			// Prefers the local text, falls back to English, and finally to the flyweight's ID
			// with a warning when both are empty.
			string ret = string.IsNullOrEmpty( localizeFly.Local ) ? localizeFly.Eng : localizeFly.Local;
			if( string.IsNullOrEmpty( ret ) )
			{
				Dev.Log.Warning( "Localize.Local and Localize.Eng is Empty" );
				ret = localizeFly.ID;
			}
			return ret;
		}


		public override string ToString()
		{
			return locale;
		}

		//---------------------------------------------------------------------
		string locale;
		static Dictionary<string, int> nc;
	}
}
