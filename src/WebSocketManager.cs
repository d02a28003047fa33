/*
 * Wraps one SocketIO connection and relays its callbacks to this class's own events. Incoming JSON
 * and plain messages are both parsed into a JObject and raised through OnReceive. Errors go
 * through OnError, and connects and disconnects go through OnConnect and OnDisconnect. Open must
 * run before Send or SetConnected, because both use the socket directly. Dispose closes the socket
 * and drops it, so the next Open builds and subscribes a fresh one.
 */
using LitJson;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSockets.Net;
using System;
using System.Text;
using UnityEngine;

public class WebSocketManager
{
	#region Variables & Properties
	private WebSockets.Net.SocketIO m_sockIO;
	public bool isConnected
	{
		get
		{
			var isTimedOut = false;
			var ret = null != m_sockIO && m_sockIO.IsConnected(out isTimedOut);

            // Only a timed-out failure is reported to the network manager, as a ping timeout, so
            // merely reading this property can start a disconnect.
            if (false == ret && true == isTimedOut)
            {
                NetDebug("isConnected : false ");
                if (null != Zenbeto.Network.Manager.INST)
			        Zenbeto.Network.Manager.INST.Disconnect(Zenbeto.Network.ConnectionError.Type.PingTimeout);
				else Debug.LogWarning("NetworkManager Instance is null.");
            }
			return ret;
		}
	}
	public event Action<string, string> OnConnect;
public event Action<Zenbeto.Network.ConnectionError> OnDisconnect;
	public event Action<JObject> OnReceive;
	public event Action<string, string> OnError;

	private bool isDebugLog = false;
	#endregion

	#region Network Methods
	/// <summary>
	/// Logs only when isDebugLog is set, and it starts false.
	/// </summary>
	private void NetDebug(object msg) {
		if(!isDebugLog) {
			return;
		}

		Debug.LogWarning("[NET DEBUG] webSocketManager : " + msg);
	}
	public Zenbeto.Network.ConnectionError Open(string addr)
	{
 		NetDebug("Open");
        // Handlers are attached only when the socket is created, so calling Open again reuses it
        // without subscribing twice.
        if (null == m_sockIO)
		{
			m_sockIO = new SocketIO();
			m_sockIO.OnMessage += onMessage;
			m_sockIO.OnJson += onJson;
			m_sockIO.OnError += onError;
			m_sockIO.OnConnect += onConnect;
			m_sockIO.OnDisconnect += onDisconnect;
		}
		return m_sockIO.Open(addr, Encoding.UTF8);
	}

	public void Close()
	{
		NetDebug("Close");
		if(m_sockIO == null) {
			return;
		}
		m_sockIO.Close();
	}

	public void Dispose() {
		NetDebug("Dispose");
		Close();

		if (null != m_sockIO) {
			m_sockIO.Dispose();
			m_sockIO = null;
		}
	}

	public bool Send(JObject data)
	{
		NetDebug("Send");
		string jsonString = data.ToString();

		RALNEZO.Dev.Log.Net("send json data: " + jsonString);
		// The message is sent with no callback and an empty endpoint; the method returns true
		// without checking the outcome.
		m_sockIO.Json(jsonString, null, string.Empty);
		return true;
	}

	private void onConnect(string path, string query) {
        NetDebug("onConnect");
		if (null != OnConnect) { OnConnect(path, query); }
	}

	private void onDisconnect(Zenbeto.Network.ConnectionError error) {
		// Close runs before listeners are told of the disconnect.
		Close();
		if (null != OnDisconnect) { OnDisconnect(error); }
	}

	private void onMessage(string data, int? msgId, string ep) {
		NetDebug("onMessage");
        // Plain messages take the JSON path, so their text must also parse as a JSON object.
        onJson(data, msgId, ep);
	}

	private void onJson(string json, int? msgId, string ep) {
        NetDebug("onJson");
        // JObject.Parse throws on text that is not a JSON object, and nothing here catches it.
        JObject jsonData = JObject.Parse(json);

		if (null != OnReceive) 
			{ OnReceive(jsonData); }
	}

	private void onError(string ep, string errorMsg, string op) {
        NetDebug("onError");

        // The endpoint argument is dropped; listeners receive only the message and the op value.
        if ( null != OnError) 
			{ OnError(errorMsg, op); }
				
	}

    public void SetConnected()
    {
        NetDebug("SetConnected");
        m_sockIO.SetConnected();
    }
	#endregion
}
