/*
 * Groups registered asset paths into lists keyed by their directory prefix.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	public class AssetNameMap : ScriptableObject
	{	
		public Dictionary<string, List<string>> dicAssets;
		
		public void Register (string path) {
				int pos = path.LastIndexOf ('/');
				// The key runs up to and including the last slash: a/b/c.png goes under a/b/, and
				// a path with no slash goes under the empty key.
				string key = path.Substring (0, pos + 1);

				if (null == dicAssets)
						dicAssets = new Dictionary<string, List<string>> ();

				List<string> list;
				if (false == dicAssets.TryGetValue (key, out list)) {
						list = new List<string> ();
						dicAssets.Add (key, list);
				}

				list.Add (path);
		}
		
		public void Trace() {
		}
	}
}
