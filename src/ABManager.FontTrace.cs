using UnityEngine;
using System.Text;

namespace RALNEZO
{
	public partial class ABManager
	{
		/// <summary>
		/// Logs the font textures in memory (textures whose name holds "font") when the list differs
		/// from the last one logged, to see when a bundle load or unload drops them.
		/// </summary>
		public static void TraceFontTexture()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Object obj in Object.FindObjectsOfTypeAll(typeof(Texture)))
			{
				Texture texture = obj as Texture;
				if (null == texture || null == texture.name || false == texture.name.ToLower().Contains("font"))
					continue;

				sb.Append(texture.name).Append('(').Append(texture.GetInstanceID()).Append(") ");
			}

			string current = sb.ToString();
			if (current == tmp)
				return;

			tmp = current;
			Dev.Log.Normal("[DC] font textures : " + (0 == current.Length ? "none" : current));
		}
	}
}
