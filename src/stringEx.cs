namespace RALNEZO
{
	public static class stringEx
	{
		/// <summary>
		/// string.Format with this string as the format: "- {0}".F(3) gives "- 3".
		/// </summary>
		public static string F(this string format, params object[] args)
		{
			return string.Format(format, args);
		}
	}
}
