// Stand-in for Json.NET's Newtonsoft.Json.Utilities.ReflectionUtils (internal in the package), made public for src/'s converters.
using System;

namespace Newtonsoft.Json.Utilities
{
	public static class ReflectionUtils
	{
		public static bool IsNullableType(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
		}
	}
}
