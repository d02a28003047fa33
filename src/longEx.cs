using System.Globalization;

namespace RALNEZO
{
	public static class longEx
	{
		/// <summary>
		/// The number with thousands separators: 1234567 gives "1,234,567".
		/// </summary>
		public static string Thousand(this long value)
		{
			return value.ToString("#,0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A byte count in kilobytes, with one decimal and thousands separators: 1536 gives "1.5".
		/// </summary>
		public static string KB(this long bytes)
		{
			return (bytes / 1024.0).ToString("#,0.0", CultureInfo.InvariantCulture);
		}
	}
}
