// Stand-in for the Unity engine: the asset lookup shared by Resources and AssetBundle (a folder of files on disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Files are keyed by their path relative to the folder, less the extension (".prefab.json" counts as one),
	// matched without regard to case. A view (<key>.prefab.json) gives a GameObject template, a file with an art
	// extension gives a blank placeholder of its type, any other file gives a TextAsset.
	internal sealed class AssetFolder
	{
		static readonly Dictionary<string, Type> artByExt = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".jpeg", typeof(Texture2D) }, { ".tga", typeof(Texture2D) },
			{ ".psd", typeof(Texture2D) }, { ".bmp", typeof(Texture2D) }, { ".tif", typeof(Texture2D) }, { ".exr", typeof(Texture2D) },
			{ ".mat", typeof(Material) }, { ".shader", typeof(Shader) }, { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) },
			{ ".mp3", typeof(AudioClip) }, { ".fbx", typeof(Mesh) }, { ".asset", typeof(Object) },
		};
		static readonly Type[] artTypes = { typeof(Texture), typeof(Material), typeof(AudioClip), typeof(Mesh), typeof(Shader) };
		const string ViewExt = ".prefab.json";

		internal readonly string root;
		readonly bool byBareName;
		readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal AssetFolder(string root, bool byBareName)
		{
			this.root = root;
			this.byBareName = byBareName;
		}

		internal static bool IsArt(Type t) { return artTypes.Any(a => a.IsAssignableFrom(t)); }

		static string Key(string file)
		{
			string name = Path.GetFileName(file);
			if (name.EndsWith(ViewExt, StringComparison.OrdinalIgnoreCase))
				return name.Substring(0, name.Length - ViewExt.Length);
			return Path.GetFileNameWithoutExtension(name);
		}

		static bool IsView(string file) { return file.EndsWith(ViewExt, StringComparison.OrdinalIgnoreCase); }

		static Type ArtType(string file)
		{
			Type t;
			return artByExt.TryGetValue(Path.GetExtension(file), out t) ? t : null;
		}

		static IEnumerable<string> Files(string dir, bool recursive)
		{
			if (dir == null || !Directory.Exists(dir))
				return Enumerable.Empty<string>();
			return Directory.EnumerateFiles(dir, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
				.Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal);
		}

		// The folder at a relative path, each part matched exactly first, then without regard to case.
		string Dir(string rel)
		{
			string dir = root;
			foreach (string part in rel.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir))
					return null;
				string next = Path.Combine(dir, part);
				if (!Directory.Exists(next))
					next = Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
				if (next == null)
					return null;
				dir = next;
			}
			return dir;
		}

		List<string> Candidates(string path)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			int slash = path.LastIndexOf('/');
			string last = path.Substring(slash + 1);
			List<string> found = Files(Dir(slash < 0 ? "" : path.Substring(0, slash)), false)
				.Where(f => string.Equals(Key(f), last, StringComparison.OrdinalIgnoreCase)).ToList();
			if (found.Count == 0 && byBareName)
				found = Files(root, true).Where(f => string.Equals(Key(f), last, StringComparison.OrdinalIgnoreCase)).ToList();
			return found;
		}

		internal Object Load(string path, Type type)
		{
			if (type == null)
				type = typeof(Object);
			List<string> files = Candidates(path);
			string file;
			if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
				file = files.FirstOrDefault(IsView);
			else if (typeof(TextAsset).IsAssignableFrom(type))
				file = files.FirstOrDefault(f => !IsView(f) && ArtType(f) == null);
			else if (IsArt(type))
			{
				file = files.FirstOrDefault(f => ArtType(f) != null && type.IsAssignableFrom(ArtType(f)))
					?? files.FirstOrDefault(f => ArtType(f) != null);
				if (file == null)	// missing art is a blank placeholder
					return Cached("?" + path.ToLowerInvariant() + "|" + type.FullName, () => Placeholder(type, Path.GetFileName(path)));
			}
			else
				file = files.FirstOrDefault(IsView) ?? files.FirstOrDefault(f => ArtType(f) == null) ?? files.FirstOrDefault();
			return file == null ? null : Filter(FromFile(file, type), type);
		}

		internal Object[] LoadAll(string folder, Type type)
		{
			if (type == null)
				type = typeof(Object);
			string dir = folder == null ? root : Dir(folder);
			return Files(dir, true).Select(f => Filter(FromFile(f, type), type)).Where(o => o != null).ToArray();
		}

		static Object Filter(Object o, Type type)
		{
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		Object FromFile(string file, Type asked)
		{
			if (IsView(file))
				return Cached(file, () => ViewLoader.Load(file, Key(file), this));
			Type art = ArtType(file);
			if (art == null)
				return Cached(file, () => new TextAsset(Key(file), File.ReadAllBytes(file)));
			// Art of another type is handed back as the asked type, where Unity gives null when
			// the file's asset type does not match.
			if (IsArt(asked) && !asked.IsAssignableFrom(art))
				art = asked;
			return Cached(file + "|" + art.FullName, () => Placeholder(art, Key(file)));
		}

		static Object Placeholder(Type type, string name)
		{
			// Placeholders are blank: textures are 2x2 and other art is a default instance, unlike
			// Unity, which loads the file's real pixels, sound or mesh. Sizes and clip lengths
			// read from them are not the real ones.
			Object o = type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		Object Cached(string key, Func<Object> make)
		{
			Object o;
			lock (cache)
				if (cache.TryGetValue(key, out o) && o != null)
					return o;
			o = make();
			lock (cache)
				cache[key] = o;
			return o;
		}

		// Unload(true): the loaded assets are destroyed, as in Unity.
		internal void Clear(bool destroy)
		{
			lock (cache)
			{
				if (destroy)
					foreach (Object o in cache.Values)
						Object.DestroyImmediate(o, true);
				cache.Clear();
			}
		}
	}
}
