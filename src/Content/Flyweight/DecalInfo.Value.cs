using System.Globalization;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	public partial class DecalInfo {
		/// <summary>
		/// Reads "x y" (or x and y separated by ',', ';', '/', '|' or ':') into a Vector2, each
		/// value times factor. A single value fills both; an empty or unreadable cell gives zero.
		/// </summary>
		private static void GetValue( string text, out Vector2 value, float factor ) {
			value = Vector2.zero;
			if( string.IsNullOrEmpty( text ) )
				return;

			string[] parts = text.Split( new char[] { ' ', ',', ';', '/', '|', ':' }, System.StringSplitOptions.RemoveEmptyEntries );
			float x, y;
			if( 0 == parts.Length || !float.TryParse( parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x ) ) {
				Dev.Log.Warning( "[RALNEZO] DecalInfo : wrong value [" + text + "]" );
				return;
			}
			y = x;
			if( 1 < parts.Length && !float.TryParse( parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y ) ) {
				Dev.Log.Warning( "[RALNEZO] DecalInfo : wrong value [" + text + "]" );
				return;
			}
			value = new Vector2( x * factor, y * factor );
		}
	}
}
