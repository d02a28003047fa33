// Stand-in for the Unity engine: UnityEngine.WWW (http(s) through HttpClient, files and file:// from disk).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// http(s) runs in the background from the constructor; a file reads at once. A path (or URL) whose last part
	// ends with ".unity3d" gives an assetBundle: a folder is the bundle itself, a file or a download that is a zip
	// archive is unpacked under Application.temporaryCachePath first.
	public sealed class WWW : IDisposable, IYieldWait
	{
		static readonly HttpClient http = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile float progressValue;
		byte[] data = new byte[0];
		string errorText;
		string bundleFolder;
		AssetBundle bundle;
		Texture2D tex;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			bool isHttp = Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https");
			if (isHttp)
				Task.Run(() => Download(uri));
			else
			{
				ReadLocal(uri != null && uri.IsFile ? uri.LocalPath : url);
				Complete();
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : progressValue; } }
		public string error { get { return done ? errorText : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
		bool IYieldWait.keepWaiting { get { return !done; } }

		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					// A PNG's size is in its header; anything else gives a 2x2 placeholder.
					bool png = done && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
					tex = png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(2, 2);
				}
				return tex;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && bundleFolder != null)
					bundle = AssetBundle.FromFolder(bundleFolder);
				return bundle;
			}
		}

		public void Dispose() { cancel.Cancel(); }

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		static bool IsBundle(string path) { return path.TrimEnd('/', '\\').EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase); }

		void ReadLocal(string path)
		{
			try
			{
				if (IsBundle(path) && Directory.Exists(path))
					bundleFolder = Path.GetFullPath(path);
				else if (File.Exists(path))
				{
					data = File.ReadAllBytes(path);
					if (IsBundle(path))
						Unpack(path);
				}
				else
					errorText = "Couldn't open file " + path;
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
		}

		async Task Download(Uri uri)
		{
			try
			{
				using (HttpResponseMessage res = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
				{
					if (!res.IsSuccessStatusCode)
						errorText = (int)res.StatusCode + " " + res.ReasonPhrase;
					long total = res.Content.Headers.ContentLength ?? -1;
					MemoryStream mem = new MemoryStream();
					using (Stream s = await res.Content.ReadAsStreamAsync(cancel.Token))
					{
						byte[] buf = new byte[81920];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
						{
							mem.Write(buf, 0, n);
							if (total > 0)
								progressValue = Math.Min(0.99f, (float)mem.Length / total);
						}
					}
					data = mem.ToArray();
				}
				if (errorText == null && IsBundle(uri.AbsolutePath))
					Unpack(uri.AbsolutePath);
			}
			catch (Exception e)
			{
				errorText = e is OperationCanceledException ? "aborted" : e.Message;
			}
			Complete();
		}

		// A bundle that came as a zip archive becomes a folder <Name>.unity3d under the temporary cache path.
		void Unpack(string path)
		{
			if (data.Length < 4 || data[0] != 'P' || data[1] != 'K' || data[2] != 3 || data[3] != 4)
			{
				errorText = "not an asset bundle: " + path;
				return;
			}
			string cache = string.IsNullOrEmpty(Application.temporaryCachePath) ? Path.GetTempPath() : Application.temporaryCachePath;
			string dir = Path.Combine(cache, "AssetBundles", Guid.NewGuid().ToString("N"), Path.GetFileName(path.TrimEnd('/', '\\')));
			Directory.CreateDirectory(dir);
			using (MemoryStream ms = new MemoryStream(data))
			using (ZipArchive zip = new ZipArchive(ms))
				zip.ExtractToDirectory(dir);
			bundleFolder = dir;
		}

		void Complete()
		{
			progressValue = 1f;
			done = true;
		}
	}
}
