// Stand-in for the game's web hosts: an HTTP proxy target on 127.0.0.1 that serves
// http://patch.example/sr_mobile/<rest> from Build/<rest> and http://notice.cdn.example/<file> from Build/<file>; and, for
// the Facebook stand-in's picture urls, http://graph.facebook.example/<id>/picture as a blank image.
// A `.unity3d` bundle folder is sent as a zip archive (the engine stand-in's WWW unpacks it).
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
	public class WebServer
	{
		readonly TcpListener listener;

		// The folder served as the patch host's sr_mobile/ and the notice host's root.
		public string BuildRoot { get; set; }

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public WebServer(string buildRoot, int port)
		{
			BuildRoot = Path.GetFullPath(buildRoot);
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Task.Run(AcceptLoop);
		}

		public void Stop() { listener.Stop(); }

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

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				string requestLine = HttpText.ReadHeaders(stream, out _);
				if (requestLine == null)
					return;
				string[] parts = requestLine.Split(' ');
				string path = parts.Length > 1 ? Resolve(parts[1]) : null;
				byte[] body = path == BlankPicture ? Blank() : path == null ? null : Read(path);
				Log("GET " + (parts.Length > 1 ? parts[1] : "?") + " -> " + (body == null ? "404" : body.Length + " bytes"));
				HttpText.Respond(stream, body == null ? "404 Not Found" : "200 OK", body ?? Encoding.UTF8.GetBytes("not found"));
			}
		}

		// The local file for a URL of the two hosts, BlankPicture for a picture url, or null.
		public string Resolve(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				return null;
			string rest;
			if (uri.Host == "patch.example" && uri.AbsolutePath.StartsWith("/sr_mobile/"))
				rest = uri.AbsolutePath.Substring("/sr_mobile/".Length);
			else if (uri.Host == "notice.cdn.example")
				rest = uri.AbsolutePath.TrimStart('/');
			else if (uri.Host == "graph.facebook.example" && uri.AbsolutePath.EndsWith("/picture"))
				return BlankPicture;
			else
				return null;
			string root = BuildRoot;
			string full = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(rest)));
			return full.StartsWith(root) ? full : null;
		}

		const string BlankPicture = "BlankPicture.png";

		static byte[] Blank()
		{
			using (Stream s = typeof(WebServer).Assembly.GetManifestResourceStream(BlankPicture))
			using (MemoryStream m = new MemoryStream())
			{
				s.CopyTo(m);
				return m.ToArray();
			}
		}

		static byte[] Read(string path)
		{
			if (File.Exists(path))
				return File.ReadAllBytes(path);
			if (!Directory.Exists(path) || !path.EndsWith(".unity3d"))
				return null;
			using (MemoryStream zip = new MemoryStream())
			{
				ZipFile.CreateFromDirectory(path, zip);
				return zip.ToArray();
			}
		}

		static void Log(string line) { Console.WriteLine("[web] " + line); }
	}

	static class HttpText
	{
		// Reads the request line and headers; the request line, or null when the peer closed.
		public static string ReadHeaders(Stream stream, out string headers)
		{
			StringBuilder text = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) != -1)
			{
				text.Append((char)b);
				if (text.Length >= 4 && text.ToString(text.Length - 4, 4) == "\r\n\r\n")
					break;
			}
			headers = text.ToString();
			int end = headers.IndexOf("\r\n");
			return end > 0 ? headers.Substring(0, end) : null;
		}

		public static void Respond(Stream stream, string status, byte[] body)
		{
			string head = "HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nContent-Type: application/octet-stream\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			stream.Write(h, 0, h.Length);
			stream.Write(body, 0, body.Length);
			stream.Flush();
		}
	}
}
