using System;
using System.IO;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Zenbeto.Network;
using Log = RALNEZO.Dev.Log;

namespace WebSockets.Net
{
	/// <summary>
	/// socket.io 0.9 client (protocol revision 1) over the WebSocket transport. Open runs the HTTP
	/// handshake and connects; a background thread then reads frames
	/// `type:[id]:[endpoint]:[data]` and raises the events on that thread. One thread sends
	/// (Json), one receives.
	/// </summary>
	public class SocketIO : IDisposable
	{
		/// <summary>
		/// One connection. A later Open makes a new one, so a receive thread that is still
		/// ending can only touch its own.
		/// </summary>
		private class Link
		{
			public ClientWebSocket socket = new ClientWebSocket();
			public CancellationTokenSource cancel = new CancellationTokenSource();
			public volatile bool connected;
			public volatile bool closed;
			// 1 once the end of this connection has been reported, or needs no report.
			public int ended;
		}

		#region Variables & Properties
		private const int ConnectTimeoutMs = 10000;

		public event Action<string, int?, string> OnMessage;
		public event Action<string, int?, string> OnJson;
		public event Action<string, string, string> OnError;
		public event Action<string, string> OnConnect;
		public event Action<ConnectionError> OnDisconnect;

		private volatile Link link;
		private Encoding encoding = Encoding.UTF8;
		private readonly object sendLock = new object();
		// Heartbeat time-out from the handshake, in ms (0 = none).
		private long heartbeatTimeout;
		// Real-clock time (ms) of the last heartbeat or message.
		private long lastSeen;
		#endregion

		public SocketIO()
		{
		}

		#region Connection
		/// <summary>
		/// Blocks: handshake, WebSocket connect, wait for `1::`, then starts the receive thread.
		/// Returns null on success.
		/// </summary>
		public ConnectionError Open(string url, Encoding enc)
		{
			Close();
			encoding = enc ?? Encoding.UTF8;
			Link l = new Link();
			link = l;
			l.cancel.CancelAfter(ConnectTimeoutMs);
			try
			{
				string baseUrl = url.TrimEnd('/');
				string answer;
				using (HttpClient http = new HttpClient())
				{
					HttpResponseMessage res = http.GetAsync(baseUrl + "/socket.io/1/", l.cancel.Token).GetAwaiter().GetResult();
					res.EnsureSuccessStatusCode();
					answer = res.Content.ReadAsStringAsync(l.cancel.Token).GetAwaiter().GetResult();
				}
				if (string.IsNullOrEmpty(answer))
					return Fail(l, ConnectionError.Type.EmptyStream, null);

				// sid:heartbeat:close:transports
				string[] parts = answer.Trim().Split(':');
				long heartbeat;
				if (parts.Length < 4 || parts[0].Length == 0 || !long.TryParse("0" + parts[1], out heartbeat)
					|| Array.IndexOf(parts[3].Split(','), "websocket") < 0)
					return Fail(l, ConnectionError.Type.InvalidStreamToken, null);
				heartbeatTimeout = heartbeat * 1000;

				Uri http2 = new Uri(baseUrl);
				UriBuilder ws = new UriBuilder(http2);
				ws.Scheme = http2.Scheme == "https" ? "wss" : "ws";
				ws.Path = http2.AbsolutePath.TrimEnd('/') + "/socket.io/1/websocket/" + parts[0];
				l.socket.ConnectAsync(ws.Uri, l.cancel.Token).GetAwaiter().GetResult();

				string first = Receive(l, l.cancel.Token);
				if (first == null || !first.StartsWith("1:"))
				{
					Log.NetError("SocketIO.Open: no connect frame: " + first);
					return Fail(l, ConnectionError.Type.DisconnectedByServer, null);
				}
				Touch();
				RaiseConnect(Split(first)[2]);

				// The time-out applied to the connect; from here on the token only serves Close.
				if (!l.cancel.TryReset() || l.closed)
					throw new OperationCanceledException();
				Thread receiveThread = new Thread(() => ReceiveLoop(l));
				receiveThread.IsBackground = true;
				receiveThread.Name = "SocketIO.Receive";
				receiveThread.Start();
				return null;
			}
			catch (Exception e)
			{
				ConnectionError.Type reason;
				if (l.closed)
					reason = ConnectionError.Type.DisconnectedByClient;
				else if (e is OperationCanceledException)
					reason = ConnectionError.Type.TryConnectionTimeout;
				else if (e is HttpRequestException || e is WebSocketException || e is IOException)
					reason = ConnectionError.Type.WebException;
				else
					reason = ConnectionError.Type.UnknownSocketError;
				Log.NetError("SocketIO.Open " + url + ": " + reason + " " + e.Message);
				return Fail(l, reason, e);
			}
		}

		/// <summary>Called once Open has succeeded; from then on the heartbeat time-out counts.</summary>
		public void SetConnected()
		{
			Touch();
			Link l = link;
			if (l != null)
				l.connected = true;
		}

		/// <summary>
		/// False before SetConnected, after Close or a dropped socket; isTimedOut is set when no
		/// heartbeat or message came within the handshake's heartbeat time-out.
		/// </summary>
		public bool IsConnected(out bool isTimedOut)
		{
			isTimedOut = false;
			Link l = link;
			if (l == null || !l.connected || l.closed || l.socket.State != WebSocketState.Open)
				return false;
			if (heartbeatTimeout > 0 && Now() - Interlocked.Read(ref lastSeen) > heartbeatTimeout)
			{
				isTimedOut = true;
				return false;
			}
			return true;
		}

		/// <summary>Sends `0::` and drops the socket. No OnDisconnect follows a local Close.</summary>
		public void Close()
		{
			Link l = link;
			if (l == null || l.closed)
				return;
			l.closed = true;
			l.connected = false;
			Interlocked.Exchange(ref l.ended, 1);
			if (l.socket.State == WebSocketState.Open)
			{
				Send("0::");
				lock (sendLock)
				{
					try
					{
						l.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).Wait(1000);
					}
					catch (Exception)
					{
					}
				}
			}
			Abort(l);
		}

		public void Dispose()
		{
			Close();
			OnMessage = null;
			OnJson = null;
			OnError = null;
			OnConnect = null;
			OnDisconnect = null;
		}
		#endregion

		#region Sending
		/// <summary>Sends a JSON message frame `4:[id]:[endpoint]:json`.</summary>
		public void Json(string json, int? msgId, string endpoint)
		{
			Send("4:" + (msgId.HasValue ? msgId.Value.ToString() : string.Empty) + ":" + (endpoint ?? string.Empty) + ":" + json);
		}

		private void Send(string frame)
		{
			Link l = link;
			if (l == null || l.socket.State != WebSocketState.Open)
			{
				Log.NetWarning("SocketIO.Send: not connected, dropped " + frame);
				return;
			}
			byte[] bytes = encoding.GetBytes(frame);
			lock (sendLock)
			{
				try
				{
					l.socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
				}
				catch (Exception e)
				{
					// The receive thread sees the broken socket and reports the disconnect.
					Log.NetWarning("SocketIO.Send failed: " + e.Message);
				}
			}
		}
		#endregion

		#region Receiving
		private void ReceiveLoop(Link l)
		{
			ConnectionError.Type reason = ConnectionError.Type.DisconnectedByServer;
			Exception error = null;
			try
			{
				string frame;
				while (!l.closed && (frame = Receive(l, l.cancel.Token)) != null)
				{
					if (!Dispatch(frame))
						break;
				}
			}
			catch (Exception e)
			{
				reason = ConnectionError.Type.UnknownSocketError;
				error = e;
			}
			l.connected = false;
			if (Interlocked.Exchange(ref l.ended, 1) != 0)
				return;
			Log.Net("SocketIO: disconnected (" + reason + ")");
			Action<ConnectionError> handler = OnDisconnect;
			if (handler != null)
				handler(Error(reason, error));
		}

		// Handles one frame; false on `0::` (the server ends the connection).
		private bool Dispatch(string text)
		{
			string[] f = Split(text);
			int? id = null;
			int n;
			if (int.TryParse(f[1].TrimEnd('+'), out n))
				id = n;
			switch (f[0])
			{
				case "0":
					return false;
				case "1":
					Touch();
					RaiseConnect(f[2]);
					break;
				case "2":
					Touch();
					Send("2::");
					break;
				case "3":
					Touch();
					Raise(OnMessage, f[3], id, f[2]);
					break;
				case "4":
					Touch();
					Raise(OnJson, f[3], id, f[2]);
					break;
				case "7":
				{
					// 7:::reason+advice
					int plus = f[3].IndexOf('+');
					Action<string, string, string> handler = OnError;
					if (handler != null)
						handler(f[2], plus < 0 ? f[3] : f[3].Substring(0, plus), plus < 0 ? string.Empty : f[3].Substring(plus + 1));
					break;
				}
				default:
					// 5 (event), 6 (ack), 8 (noop): nothing here uses them.
					Touch();
					break;
			}
			return true;
		}

		private void Raise(Action<string, int?, string> handler, string data, int? id, string endpoint)
		{
			if (handler == null)
				return;
			try
			{
				handler(data, id, endpoint);
			}
			catch (Exception e)
			{
				// A bad message must not end the receive loop.
				Log.NetError("SocketIO: message handler failed: " + e.Message + " / " + data);
			}
		}

		// `1::/path?query`: the endpoint split into path and query.
		private void RaiseConnect(string endpoint)
		{
			Action<string, string> handler = OnConnect;
			if (handler == null)
				return;
			int q = endpoint.IndexOf('?');
			handler(q < 0 ? endpoint : endpoint.Substring(0, q), q < 0 ? string.Empty : endpoint.Substring(q + 1));
		}

		// One whole text message, or null when the peer closed.
		private string Receive(Link l, CancellationToken token)
		{
			byte[] buffer = new byte[8192];
			using (MemoryStream message = new MemoryStream())
			{
				while (true)
				{
					WebSocketReceiveResult r = l.socket.ReceiveAsync(new ArraySegment<byte>(buffer), token).GetAwaiter().GetResult();
					if (r.MessageType == WebSocketMessageType.Close)
						return null;
					message.Write(buffer, 0, r.Count);
					if (r.EndOfMessage)
						return encoding.GetString(message.GetBuffer(), 0, (int)message.Length);
				}
			}
		}

		// type, id, endpoint, data (always four entries).
		private static string[] Split(string frame)
		{
			string[] f = frame.Split(new[] { ':' }, 4);
			string[] all = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
			Array.Copy(f, all, f.Length);
			return all;
		}
		#endregion

		#region Helpers
		private static void Abort(Link l)
		{
			try
			{
				l.cancel.Cancel();
				l.socket.Abort();
				l.socket.Dispose();
			}
			catch (Exception)
			{
			}
		}

		// Ends a failed Open: the link is dropped without any OnDisconnect.
		private static ConnectionError Fail(Link l, ConnectionError.Type reason, Exception e)
		{
			l.connected = false;
			Interlocked.Exchange(ref l.ended, 1);
			Abort(l);
			return Error(reason, e);
		}

		private void Touch()
		{
			Interlocked.Exchange(ref lastSeen, Now());
		}

		private static long Now()
		{
			return Environment.TickCount64;
		}

		private static ConnectionError Error(ConnectionError.Type reason, Exception e)
		{
			ConnectionError error = new ConnectionError();
			error.reason = reason;
			error.exception = e;
			return error;
		}
		#endregion
	}
}
