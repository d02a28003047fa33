/*
 * Lets an instance stand in a condition, true whenever it is non-null.
 */
using Newtonsoft.Json.Linq;

public class Nullable4JObject
{
	public static implicit operator bool(Nullable4JObject o)
	{
		return o != null;
	}
}
