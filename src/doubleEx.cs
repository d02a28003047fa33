using System.Globalization;

namespace RALNEZO
{
	public static class doubleEx
	{
		/// <summary>
		/// The number with thousands separators and at most two decimals: 1234.5 gives "1,234.5".
		/// </summary>
		public static string Thousand(this double value)
		{
			return value.ToString("#,0.##", CultureInfo.InvariantCulture);
		}
	}
}
