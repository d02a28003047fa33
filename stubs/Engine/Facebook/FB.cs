// Stand-in for the Facebook SDK for Unity: FB, a sign-in service where Init and Login always succeed with a generated user id; API, AppRequest and Feed answer with an empty result at once.
using System;
using System.Collections.Generic;
using Facebook;

public static class FB
{
	static string userId;
	static string accessToken;

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	/// <summary>
	/// The signed-in user's id; empty while logged out.
	/// </summary>
	public static string UserId
	{
		get { return IsLoggedIn ? userId : string.Empty; }
	}

	public static string AccessToken
	{
		get { return IsLoggedIn ? accessToken : string.Empty; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		if (null != onInitComplete)
			onInitComplete();
	}

	/// <summary>
	/// The same user signs in each time within a run: the id is made at the first login and kept.
	/// Each login gets a new access token.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (null == userId)
			userId = new Random().NextInt64(100000000000000L, 1000000000000000L).ToString();
		accessToken = Guid.NewGuid().ToString("N");
		IsLoggedIn = true;
		if (null != callback)
			callback(new FBResult("{}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		accessToken = null;
	}

	/// <summary>
	/// A Graph query that finds nothing: an empty object.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (null != callback)
			callback(new FBResult("{}"));
	}

	/// <summary>
	/// A request dialog sent to nobody: "to" is an empty list.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (null != callback)
			callback(new FBResult("{\"to\":[]}"));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		if (null != callback)
			callback(new FBResult("{}"));
	}
}
