/// <summary>
/// The iTween hashtable keys the game uses, so a key is never mistyped.
/// </summary>
public static class iTweenKey
{
	public const string name = "name";
	public const string time = "time";
	public const string delay = "delay";
	public const string from = "from";
	public const string to = "to";
	public const string amount = "amount";
	public const string y = "y";
	public const string islocal = "islocal";
	public const string onupdate = "onupdate";
}
