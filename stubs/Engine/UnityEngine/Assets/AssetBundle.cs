// Stand-in for the Unity engine: UnityEngine.AssetBundle (a bundle is a folder <Name>.unity3d/ of files on disk).
using System;

namespace UnityEngine
{
	// Entries are found by their path in the folder less the extension, or else by their bare file name.
	public sealed class AssetBundle : Object
	{
		AssetFolder folder;

		AssetBundle() { }

		internal static AssetBundle FromFolder(string path)
		{
			AssetBundle ab = new AssetBundle();
			ab.folder = new AssetFolder(path, true);
			ab.name = System.IO.Path.GetFileName(path.TrimEnd('/', '\\'));
			return ab;
		}

		internal Object LoadAsset(string path, Type type) { return folder == null ? null : folder.Load(path, type); }

		public Object Load(string name) { return LoadAsset(name, typeof(Object)); }

		public Object Load(string name, Type type) { return LoadAsset(name, type); }

		public Object[] LoadAll() { return LoadAll(typeof(Object)); }

		public Object[] LoadAll(Type type) { return folder == null ? new Object[0] : folder.LoadAll(null, type); }

		// Unload(true) also destroys the assets loaded from it; an unloaded bundle loads nothing and, as a destroyed
		// object, compares equal to null (the code then loads it again from the cache).
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (folder != null)
				folder.Clear(unloadAllLoadedObjects);
			folder = null;
			destroyed = true;
		}
	}
}
