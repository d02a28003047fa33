// Stand-in for the Unity engine: UnityEngine.TextAsset (a text file's bytes and its text).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		public TextAsset() { }

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes;
		}

		public byte[] bytes { get { return data; } }

		// UTF-8, without a leading byte-order mark.
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }

		public override string ToString() { return text; }
	}
}
