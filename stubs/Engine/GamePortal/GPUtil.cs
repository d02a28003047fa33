// Stand-in for the GamePortal SDK: the launch settings in namespace com.unalis.gameportal.unitysdk.GPUtil, in the shape src/GPManager.cs imports.
namespace com.unalis.gameportal.unitysdk.GPUtil
{
	public enum Environment
	{
		production
	}

	public enum LogLevel
	{
		message
	}
}
