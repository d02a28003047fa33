// Stand-in for the Facebook SDK for Unity: FB, a sign-in service where Init and Login always succeed with a generated user id;
// API answers a picture query (/{id}/picture?...&redirect=false) with a url on the stand-in picture host
// (http://graph.facebook.example/{id}/picture, which the web stand-in serves) and other queries with an empty result; AppRequest
// answers as its dialog would, with the recipients the call names or else with InviteRecipients; Feed answers an empty result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;

public static class FB
{
	static string userId;
	static string accessToken;

	/// <summary>
	/// The friends the player picks in the request dialog when the call names no recipients.
	/// </summary>
	public static string[] InviteRecipients = new string[0];

	// A new process: not initialized, nobody signed in, nobody picked.
	internal static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
		userId = null;
		accessToken = null;
		InviteRecipients = new string[0];
	}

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
	/// A picture query gives {"data":{"url":...,"is_silhouette":false}}; any other query finds nothing: an empty object.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		string text = "{}";
		Match picture = Regex.Match(query, @"^/?([^/?]+)/picture\b");
		if (picture.Success)
			text = "{\"data\":{\"url\":\"http://graph.facebook.example/" + picture.Groups[1].Value + "/picture\",\"is_silhouette\":false}}";
		if (null != callback)
			callback(new FBResult(text));
	}

	/// <summary>
	/// The dialog's answer: the request id and the recipients ("to"), those the call names or else InviteRecipients.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		string[] recipients = to ?? InviteRecipients;
		string text = "{\"request\":\"" + Guid.NewGuid().ToString("N") + "\",\"to\":[" + string.Join(",", recipients.Select(id => "\"" + id + "\"")) + "]}";
		if (null != callback)
			callback(new FBResult(text));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		if (null != callback)
			callback(new FBResult("{}"));
	}
}
