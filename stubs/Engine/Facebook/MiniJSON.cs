// Stand-in for the Facebook SDK for Unity: Facebook.MiniJSON.Json. src/ only names it in `using Json = Facebook.MiniJSON.Json;` aliases and calls none of its members.
namespace Facebook.MiniJSON
{
	public static class Json
	{
	}
}
