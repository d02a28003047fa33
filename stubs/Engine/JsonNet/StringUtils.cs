// Stand-in for Json.NET's Newtonsoft.Json.Utilities.StringUtils (internal in the package), made public for src/'s converters.
using System;

namespace Newtonsoft.Json.Utilities
{
	public static class StringUtils
	{
		public static string FormatWith(string format, IFormatProvider provider, object arg0)
		{
			return string.Format(provider, format, arg0);
		}
	}
}
