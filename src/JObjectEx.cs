using Newtonsoft.Json.Linq;

namespace RALNEZO
{
	public static class JObjectEx
	{
		/// <summary>
		/// Whether the object has a property of that name (even one set to null).
		/// </summary>
		public static bool IsExist(this JObject json, string key)
		{
			return null != json && null != json.Property(key);
		}
	}
}
