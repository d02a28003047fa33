using System;

/// <summary>
/// Marks what the game exports to Lua. Ignore keeps a member out of the export.
/// </summary>
public class DCToLuaAttribute : Attribute
{
	public class IgnoreAttribute : Attribute
	{
	}
}
