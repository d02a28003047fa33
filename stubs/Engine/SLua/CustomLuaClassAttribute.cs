// Stand-in for SLua: CustomLuaClassAttribute, the mark on a class to export to Lua (no Lua here, so it only marks).
using System;

namespace SLua
{
	public class CustomLuaClassAttribute : Attribute
	{
	}
}
