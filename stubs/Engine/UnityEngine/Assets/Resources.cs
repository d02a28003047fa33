// Stand-in for the Unity engine: UnityEngine.Resources (loads from the repository's Resources/ folder).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static string rootPath;
		static AssetFolder folder;

		// The Resources folder. The host may set it; by default, the "Resources" folder beside src/ (dataPath).
		public static string root
		{
			get
			{
				if (rootPath == null)
					rootPath = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Resources");
				return rootPath;
			}
			set
			{
				rootPath = value;
				folder = null;
			}
		}

		static AssetFolder Folder
		{
			get
			{
				AssetFolder f = folder;
				if (f == null || f.root != root)
					folder = f = new AssetFolder(root, false);
				return f;
			}
		}

		public static Object Load(string path) { return Folder.Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance) { return Folder.Load(path, systemTypeInstance); }

		public static T Load<T>(string path) where T : Object { return Folder.Load(path, typeof(T)) as T; }

		public static Object[] LoadAll(string path) { return Folder.LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance) { return Folder.LoadAll(path, systemTypeInstance); }

		public static T[] LoadAll<T>(string path) where T : Object { return Folder.LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

		// Nothing to free: the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}
}
