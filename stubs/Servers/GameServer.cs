// Stand-in for the game server: the socket.io 0.9 subset (handshake, WebSocket transport, `1::`, `2::`, `0::`,
// `4:::<json>`) on 127.0.0.1; each JSON request is answered by its handler in GameHandlers, in order.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
	public class GameServer
	{
		// One answer in the making: the request, the reply (type+1, errorcode 0, context), the account.
		public class Call
		{
			public GameServer Server;
			public GameState State;
			public JObject Req;
			public JObject Res;
			public Account Acc;
			// Sent to every other connection (a push: context -1), e.g. a chat line.
			public JObject Others;
			internal Connection Conn;

			// The account this connection is logged in as from now on.
			public void Bind(Account a)
			{
				Acc = a;
				Conn.Account = a;
			}
		}

		public delegate void Handler(Call c);

		internal class Connection
		{
			public WebSocket Socket;
			public Account Account;
			public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
			public readonly CancellationTokenSource Stop = new CancellationTokenSource();
		}

		readonly TcpListener listener;
		readonly object gate = new object();
		readonly HashSet<string> sids = new HashSet<string>();
		readonly List<Connection> connections = new List<Connection>();
		readonly Dictionary<int, Handler> handlers = GameHandlers.Table();
		readonly Dictionary<int, long> failNext = new Dictionary<int, long>();
		readonly HashSet<int> ignoreNext = new HashSet<int>();

		public GameState State { get; } = new GameState();
		// Handshake values, in seconds: the client's heartbeat time-out; how often `2::` is sent.
		public int HeartbeatTimeout { get; set; } = 60;
		public int HeartbeatInterval { get; set; } = 20;
		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public GameServer(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Task.Run(AcceptLoop);
		}

		public void Stop()
		{
			listener.Stop();
			DisconnectAll();
		}

		#region Hooks for tests
		// The next reply to this request type carries this errorcode (and the request changes nothing).
		public void FailNext(int requestType, long errorcode)
		{
			lock (gate)
				failNext[requestType] = errorcode;
		}

		// The next request of this type gets no reply.
		public void IgnoreNext(int requestType)
		{
			lock (gate)
				ignoreNext.Add(requestType);
		}

		// Ends every connection from the server side (`0::`, then the close).
		public void DisconnectAll()
		{
			List<Connection> all;
			lock (gate)
				all = new List<Connection>(connections);
			foreach (Connection c in all)
			{
				SendFrame(c, "0::").Wait(1000);
				c.Stop.Cancel();
				c.Socket.Abort();
			}
		}

		// Sends an unsolicited message (e.g. a NotifyEventRes) to every connection; context -1 unless given.
		public void Push(JObject message)
		{
			if (message["context"] == null)
				message["context"] = -1;
			if (message["errorcode"] == null)
				message["errorcode"] = 0;
			List<Connection> all;
			lock (gate)
				all = new List<Connection>(connections);
			foreach (Connection c in all)
				SendFrame(c, "4:::" + message.ToString(Formatting.None)).Wait(1000);
		}
		#endregion

		async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		async Task Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				string headers;
				string requestLine = HttpText.ReadHeaders(stream, out headers);
				if (requestLine == null)
					return;
				string[] parts = requestLine.Split(' ');
				string path = parts.Length > 1 ? parts[1].Split('?')[0] : "";
				if (path == "/socket.io/1/" || path == "/socket.io/1")
				{
					string sid = Guid.NewGuid().ToString("N");
					lock (gate)
						sids.Add(sid);
					Log("handshake " + sid);
					// The transport list offers websocket alone, so a client that falls back to
					// polling finds no transport here, unlike a socket.io 0.9 server, which by
					// default also offers polling transports.
					HttpText.Respond(stream, "200 OK", Encoding.ASCII.GetBytes(sid + ":" + HeartbeatTimeout + ":60:websocket"));
					return;
				}
				const string wsPath = "/socket.io/1/websocket/";
				string key = Header(headers, "Sec-WebSocket-Key");
				bool known;
				lock (gate)
					known = path.StartsWith(wsPath) && sids.Remove(path.Substring(wsPath.Length));
				if (!known || key == null)
				{
					Log("refused " + path);
					HttpText.Respond(stream, "404 Not Found", Encoding.ASCII.GetBytes("unknown session"));
					return;
				}
				string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key.Trim() + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Flush();

				Connection conn = new Connection();
				conn.Socket = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30));
				lock (gate)
					connections.Add(conn);
				try
				{
					await SendFrame(conn, "1::");
					_ = Heartbeats(conn);
					await ReceiveLoop(conn);
				}
				catch (Exception e)
				{
					if (!conn.Stop.IsCancellationRequested)
						Log("connection ended: " + e.Message);
				}
				finally
				{
					conn.Stop.Cancel();
					lock (gate)
						connections.Remove(conn);
					conn.Socket.Dispose();
				}
			}
		}

		async Task Heartbeats(Connection conn)
		{
			try
			{
				while (!conn.Stop.IsCancellationRequested)
				{
					await Task.Delay(TimeSpan.FromSeconds(HeartbeatInterval), conn.Stop.Token);
					await SendFrame(conn, "2::");
				}
			}
			catch (Exception)
			{
			}
		}

		async Task ReceiveLoop(Connection conn)
		{
			byte[] buffer = new byte[16384];
			StringBuilder text = new StringBuilder();
			while (conn.Socket.State == WebSocketState.Open)
			{
				WebSocketReceiveResult r = await conn.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), conn.Stop.Token);
				if (r.MessageType == WebSocketMessageType.Close)
				{
					await conn.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
					return;
				}
				text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
				if (!r.EndOfMessage)
					continue;
				string frame = text.ToString();
				text.Clear();
				string[] f = frame.Split(new[] { ':' }, 4);
				if (f[0] == "0")
					return;
				// Only `3` (message) and `4` (JSON) frames are answered, and any message id or
				// endpoint in them is dropped; a socket.io 0.9 server also handles `5` event
				// frames, endpoint connects and acknowledgements, which this stub ignores.
				if ((f[0] == "4" || f[0] == "3") && f.Length == 4)
					await Answer(conn, f[3]);
				// `2::` (the heartbeat echo) and anything else need no answer.
			}
		}

		async Task Answer(Connection conn, string json)
		{
			JObject req;
			try { req = JObject.Parse(json); }
			catch (JsonException) { Log("not JSON: " + json); return; }
			int type = req.Value<int?>("type") ?? 0;
			Call c = new Call { Server = this, State = State, Req = req, Conn = conn };
			c.Res = new JObject { ["type"] = type + 1, ["errorcode"] = 0, ["context"] = req["context"] ?? -1 };
			List<Connection> others = null;
			lock (gate)
			{
				if (ignoreNext.Remove(type))
				{
					Log(type + " ignored");
					return;
				}
				c.Acc = State.BySession(req.Value<long?>("sessionid") ?? 0) ?? conn.Account;
				Handler h;
				long code;
				if (failNext.TryGetValue(type, out code))
				{
					// A failed request changes nothing.
					failNext.Remove(type);
					c.Res["errorcode"] = code;
				}
				else if (handlers.TryGetValue(type, out h))
				{
					if (c.Acc == null && !GameHandlers.IsLogin(type))
						c.Acc = new Account();	// no session: answered from a blank account that is not kept
					try { h(c); }
					catch (Exception e) { Log("handler of " + type + " failed: " + e); }
				}
				if (c.Others != null)
					others = connections.FindAll(o => o != conn);
			}
			Log(type + " (context " + c.Res["context"] + ") -> " + c.Res["type"] + " errorcode " + c.Res["errorcode"]);
			await SendFrame(conn, "4:::" + c.Res.ToString(Formatting.None));
			if (others != null)
			{
				c.Others["context"] = -1;
				foreach (Connection o in others)
					await SendFrame(o, "4:::" + c.Others.ToString(Formatting.None));
			}
		}

		static async Task SendFrame(Connection conn, string frame)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(frame);
			await conn.SendLock.WaitAsync();
			try
			{
				if (conn.Socket.State == WebSocketState.Open)
					await conn.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
			}
			catch (Exception)
			{
			}
			finally
			{
				conn.SendLock.Release();
			}
		}

		// A request header's value, or null.
		static string Header(string headers, string name)
		{
			foreach (string line in headers.Split("\r\n"))
			{
				int colon = line.IndexOf(':');
				if (colon > 0 && string.Equals(line.Substring(0, colon).Trim(), name, StringComparison.OrdinalIgnoreCase))
					return line.Substring(colon + 1).Trim();
			}
			return null;
		}

		static void Log(string line) { Console.WriteLine("[game] " + line); }
	}
}
