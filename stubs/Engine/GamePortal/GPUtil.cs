// Stand-in for the GamePortal SDK (com.unalis.gameportal.unitysdk): GPUtil's launch settings. src/GamePortal.cs
// names RELEASE and ERROR; src/GPManager.cs (using static GPUtil) names production and message.
namespace com.unalis.gameportal.unitysdk
{
	public static class GPUtil
	{
		public enum Environment
		{
			RELEASE,
			production
		}

		public enum LogLevel
		{
			ERROR,
			message
		}
	}
}
