/*
 * Loads startup settings into static fields that other code reads once isReady is true. With asset
 * bundles off, Awake marks it ready and Start returns at once. Otherwise Start reads the bundled
 * build version, downloads the property file for that version and platform, overwrites each static
 * whose key appears, then fetches a notice that can halt loading. A failed property download, a
 * bad header or a line that fails to parse opens a Quit box and throws, which ends the coroutine
 * with isReady still false. Keys under Debug. and Packet. fill debugVars and the packet-alarm
 * list, which are read elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace RALNEZO
{
	public class BinaryProperty : MonoSingletonUndyingPassive<BinaryProperty>
	{
		public static bool		isReady = false;
		public static string	gameID = "CRIEN";

		public static string	buildVersion		= string.Empty;
		public static long		bundleRevision		= long.MaxValue;
		public static string	assetBundleType		= "ALPHA";
		public static string	assetBundleVersion	= "None";
		public static string	assetServerUrl = "../Build/AssetBundle/";

		public static string	gameServer							= "http://203.0.113.10:8002";
		public static string	gameServerQA						= "http://203.0.113.10:8010";
		public static int		connectionTryCount					= 2;
		public static float		connectionTimeout					= 10.0f;
		public static float		responseTimeout						= 10.0f;
		public static string	firstNoticeUrl						= "http://notice.cdn.example/notice.txt";

		public static string	googlePlayStore	= "https://play.google.com/store/apps/details?id=com.example.mobilegame";

		public static bool		useFenveviaCertification			= false;

		public static bool		useInGameLog					= true;
		public static bool		showFPS							= false;
		// debug setting values ( BinaryProperty.txt )
		public static Dictionary<string, string>	debugVars	= new Dictionary<string, string>();

		/// <summary>
		/// Runs before Start. With asset bundles off, the ready flag is already set when Start
		/// checks it, so no download happens.
		/// </summary>
		void Awake()
		{
			if (GameStartingInfo.useAssetBundle == false)
			{
				isReady = true;
			}
		}

		System.Collections.IEnumerator Start()
		{
			if (isReady == true) yield break;

			string platform = "Android";

			// Without the bundled version text the download path cannot be built. A Quit box opens
			// and the coroutine stops here without an exception, leaving isReady false.
			TextAsset textAsset = Resources.Load<TextAsset>("BuildVersion");
			if (null == textAsset)
			{
				MessageBox.Open("SYS_ERR", "Cannot figure build version.\nTry later please.", "Quit", Utility.Quit, MessageBox.Type.Message);
				yield break;
			}
			buildVersion = textAsset.text;

			string url = Utility.EnsureFullpath(@"http://patch.example/sr_mobile/Binary/") + buildVersion + @"/" + platform + @"/BinaryProperty.txt";
			Dev.Log.Normal("binary property location : " + url);

			// Example: 1.2.345 has its last dot at index 3, so Substring(4) gives 345 and
			// bundleRevision becomes 345. With no dot it keeps long.MaxValue, and a non-numeric
			// tail makes long.Parse throw, which ends the coroutine.
			int last = BinaryProperty.buildVersion.LastIndexOf(".");
			if (last != -1)
			{
				string revision = BinaryProperty.buildVersion.Substring(last + 1);
				bundleRevision = long.Parse(revision);
			}

			using (WWW www = new WWW(url))
			{
				while (false == www.isDone)
				{
					yield return null;
				}

				if (null != www.error)
				{
					MessageBox.Open("SYS_ERR", "Cannot download binary property. (01)\nServer is un-accessable. Check Network, or Try later please.", "Quit", Utility.Quit, MessageBox.Type.Message);
					throw new System.Exception("[DC] BinaryProperty. download failed : " + www.error);
				}

				Dev.Log.Normal(www.text);
				// Splitting on both CR and LF turns each CRLF into a line plus an empty entry. The
				// loop skips empty entries, so either line ending works.
				string[] lines = www.text.Split('\n', '\r');
				char[] trims = new char[] {' ', '\t'};

				string head = lines[0].Trim();
				if ("HEAD:DCMOBILBINARYPROPERTY" != head )
				{
					MessageBox.Open("SYS_ERR", "Invalid binary property format. (02)\nTry later please.", "Quit", Utility.Quit, MessageBox.Type.Message);
					throw new System.Exception("[DC] BinaryProperty. invalid head : " + www.error);
				}

				for (int i = 1; i < lines.Length; ++i) 
				{
					try
					{
						string line = lines[i].Trim(trims);
						if (line.Length == 0)			continue;
						if (line.StartsWith("//"))		continue;

						// Empty pieces are dropped, so ShowFPS = true and ShowFPS=true both give
						// [ShowFPS, true]. Only the second token is used, so a value holding a
						// space or = keeps just its part before that character.
						string[] tokens = line.Split(new char[]  {'=', ' ', '\t'}, System.StringSplitOptions.RemoveEmptyEntries);
						if( tokens.Length == 0 )		continue;
                       
						string key = tokens[0].Trim();
						string value = string.Empty;
						if( 1 < tokens.Length )
						{
							value = tokens[1].Trim();
							// Outer semicolons and double quotes are removed, so "true"; becomes
							// true. A key with no value is left with the empty string.
							value = value.Trim(new char[] {';', '\"'});
						}

                        // Keys match exactly and case-sensitively. Text values are stored as
                        // given. Numbers and booleans are parsed, and bad text there throws into
                        // the outer catch, which makes it fatal.
                        if( 0 == string.Compare(key, "AssetBundleType") )
                        {
                            assetBundleType = value;
                        }
                        else if (0 == string.Compare(key, "AssetBundleVersion"))
                       {
                           assetBundleVersion = value;
                       }
                        else if (0 == string.Compare(key, "AssetServerURL"))
                        {
                            assetServerUrl = value;
                        }
                        else if (0 == string.Compare(key, "GameServer.Normal"))
                        {
                            gameServer = value;
                        }
                        else if (0 == string.Compare(key, "GameServer.QA"))
                        {
                            gameServerQA = value;
                        }
						else if( 0 == string.Compare(key, "GooglePlayStore") )
						{
							googlePlayStore= value;
						}
                        else if ( 0 == string.Compare(key, "ConnectionTryCount"))
                        {
                            connectionTryCount = int.Parse(value);
                        }
                        else if (0 == string.Compare(key, "ConnectionTimeout"))
                        {
                            connectionTimeout = float.Parse(value);
                        }
                        else if (0 == string.Compare(key, "ResponseTimeout"))
                        {
                            responseTimeout = float.Parse(value);
                        }
                       else if( 0 == string.Compare(key, "InGameLog") )
					   {
						   useInGameLog = bool.Parse(value);
					   }
					   else if (0 == string.Compare(key, "ShowFPS"))
					   {
						   showFPS = bool.Parse(value);
					   }
					   else if( 0 == string.Compare(key, "FenveviaCertification") )
					   {
						   useFenveviaCertification = bool.Parse(value);
					   }
					   else if( key.Contains("Debug.") )
					   {
						   try
						   {
							   // Substring(6) drops the six characters of Debug., so
							   // Debug.IgnoreFirstNotice is stored as IgnoreFirstNotice. A
							   // repeated key throws on Add and is only logged, so the first value
							   // stays.
							   debugVars.Add(key.Substring(6), value);
						   }
						   catch( System.Exception e )
						   {
							   Dev.Log.Error(e.ToString());
						   }
					   }
					   else if( key.Contains("Packet.") )
					   {
						   try
						   {
							   // Substring(7) drops Packet. and the rest is lower-cased, so
							   // Packet.Login adds login to the list PacketAlarm matches against.
							   // Errors here are logged and parsing goes on.
							   DevSetup.Inst.packetAlarms.Add(key.Substring(7).ToLower());
						   }
						   catch( System.Exception e )
						   {
							   Dev.Log.Error(e.ToString());
						   }
					   }
					   else 
					   {
						   Dev.Log.Warning("Binary property . Unknown key : " + key);
					   }
                    }
                    catch (System.Exception e)
                    {
						// Any other failure on a line is fatal: it is logged, a Quit box opens,
						// and the rethrow ends the coroutine before isReady is set.
						Dev.Log.Error(e.ToString());
						MessageBox.Open("SYS_ERR", "Exception while read binary property. (03)\nTry later please.", "Quit", Utility.Quit, MessageBox.Type.Message);
                        throw new System.Exception("[DC] BinaryProperty. parse failed : " + www.error);
                    }
				}
                
				Trace();
			}

			// first notice 
			using (WWW www = new WWW(firstNoticeUrl))
			{
				while (false == www.isDone)
				{
					yield return null;
				}

				// A failed notice download is ignored and loading continues; only a non-empty
				// notice interrupts it.
				if (null == www.error)
				{
					string notice = www.text.Trim();

					if (!string.IsNullOrEmpty(notice))
					{
						// With the IgnoreFirstNotice debug key present, the notice shows a
						// Continue button and the coroutine waits, a frame at a time, until its
						// callback clears waitingUserInput. Without the key the notice offers only
						// Quit, and the throw stops loading.
						if (debugVars.ContainsKey("IgnoreFirstNotice"))
						{
							// waiting for userinput
							waitingUserInput = true;
							MessageBox.Open("DC_Mobile", notice, "Continue", () => { waitingUserInput = false; }, MessageBox.Type.Message);
							while (true == waitingUserInput)
							{
								yield return null;
							}
						}
						else
						{
							MessageBox.Open("DC_Mobile", notice, "Quit", Utility.Quit, MessageBox.Type.Message);
							throw new System.Exception("[DC] Under Maintenance..");
						}
					}
				}
			}

			isReady = true;
		}


		/// <summary>
		/// Switches the session to the QA address and adds DisableGamePortal to debugVars. The
		/// ContainsKey check avoids the exception Dictionary.Add throws when the file already
		/// supplied that key.
		/// </summary>
		private void QAServerSelected()
		{
			gameServer = gameServerQA;
			if( !debugVars.ContainsKey("DisableGamePortal") )
			{
				debugVars.Add("DisableGamePortal", string.Empty);
			}

			isReady = true;
		}

		private void NormalServerSelected()
		{
			isReady = true;
		}

		private void Trace()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);

            sb.AppendLine("Build property");
			sb.AppendLine("buildVersion : " + buildVersion);
            sb.AppendLine("assetBundleType : " + BinaryProperty.assetBundleType);
            sb.AppendLine("assetBundleVersion : " + BinaryProperty.assetBundleVersion);
			sb.AppendLine("useInGameLog : " + BinaryProperty.useInGameLog);
			sb.AppendLine("showFPS : " + BinaryProperty.showFPS);

			Dev.Log.Normal(sb.ToString());
		}

        private bool waitingUserInput;
	}
}
