/*
 * Holds one bundle's state: its URL and requested version, the loaded bundle, and the counters
 * ABManager reads before unloading.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	public class AssetBundleInfo
	{
		public string remoteUrl = string.Empty;

		public ABType type;

		public int version;

		public bool cached = false;

		public AssetBundle assetBundle = null;

		public bool isDownloading = false;

		public bool isLoading = false;
		public List<string> loadingList = new List<string>();

		public int referenceCnt = 0;

		public bool isBusy
		{
		  get
		  {
		      // A positive reference count, a download or a load each block UnloadRepeating.
		      if(0 < referenceCnt || isDownloading || isLoading)
		      return true;

		      return false;
		  }
		}
		
		public string whyBusy
		{
		  get
		  {
		      if(!isBusy)
		      return string.Empty;
		      
		      // A bundle with two locks that is loading yields "[X is referenceCnt:2
		      // isLoading:True] ", where X is the type name.
		      string reason = "[" + type.ToString() + " is";
		      if(0 < referenceCnt)
		      reason = reason + " referenceCnt:" + referenceCnt;
		      if(isDownloading)
		      reason = reason + " isDownloading:" + isDownloading;
		      if(isLoading)
		      reason = reason + " isLoading:" + isLoading;
		      reason = reason + "] ";
		      
		      return reason;
		  }
		}

		/// <summary>
		/// Creates 17 entries for ABType values 0 to 16. Each URL is the server path for type,
		/// version and platform followed by the enum name and .unity3d.
		/// </summary>
		public static bool Init (string type,
                 string ver,
                 string platform,
                 out AssetBundleInfo[] assetBundles) {
				assetBundles = new AssetBundleInfo[17];

				string path = BinaryProperty.assetServerUrl + type + "/" + ver + "/" + platform;
				string fullpath = Utility.EnsureFullpath (path);

				for (int i = 0; i < assetBundles.Length; ++i) {
						AssetBundleInfo abi = new AssetBundleInfo ();

						abi.type = (ABType)i;
						abi.remoteUrl = fullpath + "/" + abi.type.ToString () + ".unity3d";
						assetBundles [i] = abi;
				}
				return true;
		}
	}
}
