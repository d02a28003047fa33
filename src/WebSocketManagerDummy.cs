/*
 * Mirrors WebSocketManager's method names but does nothing. Opening, sending and the connection
 * and auth checks all report false, and every other method has an empty body. It has no socket and
 * no events, so nothing is ever received.
 */
using LitJson;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class WebSocketManagerDummy
{
	public WebSocketManagerDummy()
	{

	}

	#region Network Methods
	public bool Open(string addr)
	{
		return false;
	}

	public void Close()
	{
		;
	}

	public bool Send(JObject data)
	{
		return false;
	}

	#region Network Methods2

	/// <summary>
	/// SetAuthInfo discards its arguments, so this stays false.
	/// </summary>
	public bool isSetAuthInfo { get { return false; } }

	public void SetAuthInfo(string userid, string password) {}
	#endregion

	private void onConnect(string path, string query)
	{
		;
	}

	/// <summary>
	/// Takes a string endpoint, unlike the real manager's ConnectionError argument.
	/// </summary>
	private void onDisconnect(string ep)
	{
		;
	}

	private void onMessage(string data, int? msgId, string ep)
	{
		;
	}

	private void onJson(string json, int? msgId, string ep)
	{
		;
	}

	private void onError(string ep, string errorMsg, string op)
	{
		;
	}
	#endregion

	public bool isConnected { get { return false; } }

	public void SetConnected()
	{

	}
}
