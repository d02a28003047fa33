/*
 * Static startup settings with defaults: online mode on, asset bundles and tutorial skipping off,
 * levels 1, empty nickname and high quality.
 */
using UnityEngine;

namespace RALNEZO
{
	public static class GameStartingInfo
	{
		public static bool useAssetBundle = false;
		public static bool onlineMode = true;
		public static bool clearAccount = false;
		public static bool disableTutorial = false;

		public static int vehicleLevel = 1;
		public static int characterLevel = 1;
		public static string registeredNickname = string.Empty;
		public static Define.Quality quality = Define.Quality.High;
	}
}
