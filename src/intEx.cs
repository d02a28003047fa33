using System.Globalization;

namespace RALNEZO
{
	public static class intEx
	{
		/// <summary>
		/// The number with thousands separators: 1234567 gives "1,234,567".
		/// </summary>
		public static string Thousand(this int value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
