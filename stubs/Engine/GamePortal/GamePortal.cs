// Stand-in for the GamePortal SDK: its GamePortal front component, an analytics service that records each call in Calls and sends nothing.
using System.Collections.Generic;
using UnityEngine;
using com.unalis.gameportal.unitysdk.GPUtil;

public class GamePortal : MonoBehaviour
{
	/// <summary>
	/// What the game reported, one line per call, in order.
	/// </summary>
	public static readonly List<string> Calls = new List<string>();

	static bool launched;
	static string userID;
	static string userUUID;
	static string userChannel;

	public static void launchApp(string gamePortalGameID, Environment environment, LogLevel logLevel)
	{
		launched = true;
		Calls.Add("launchApp " + gamePortalGameID + " " + environment + " " + logLevel);
	}

	// The user fields are kept and go with every event; events before launchApp are dropped.
	public static void setUserID(string id)
	{
		userID = id;
	}

	public static void setUserUUID(string uuid)
	{
		userUUID = uuid;
	}

	public static void setUserChannel(string channel)
	{
		userChannel = channel;
	}

	public static void trackRegisteration(Dictionary<string, string> parameter)
	{
		track("registration", parameter);
	}

	public static void trackSignin(Dictionary<string, string> parameter)
	{
		track("signin", parameter);
	}

	public static void trackLogout(Dictionary<string, string> parameter)
	{
		track("logout", parameter);
	}

	static void track(string eventToken, Dictionary<string, string> parameter)
	{
		if (!launched)
			return;

		string line = eventToken + " id=" + userID + " uuid=" + userUUID + " channel=" + userChannel;
		if (null != parameter)
		{
			foreach (KeyValuePair<string, string> pair in parameter)
				line += " " + pair.Key + "=" + pair.Value;
		}
		Calls.Add(line);
	}
}
