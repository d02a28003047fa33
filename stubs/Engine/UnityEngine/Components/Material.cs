// Stand-in for the Unity engine: UnityEngine.Material and Shader (keep their named properties; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		// Replaced on every change, never changed in place, so copies of a material may share it.
		Dictionary<string, object> props = new Dictionary<string, object>();
		internal Object holder;	// the Renderer that owns this copy

		public Material()
		{
		}

		public Material(Material source)
		{
			shader = source.shader;
			props = source.props;
			name = source.name;
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// True for a property set on it, and for the two that every shader here is taken to have.
		public bool HasProperty(string propertyName)
		{
			return props.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex";
		}

		void Set(string propertyName, object value)
		{
			Dictionary<string, object> d = new Dictionary<string, object>(props);
			d[propertyName] = value;
			props = d;
		}

		T Get<T>(string propertyName, T fallback)
		{
			return props.TryGetValue(propertyName, out object v) && v is T t ? t : fallback;
		}

		public void SetColor(string propertyName, Color color) { Set(propertyName, color); }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { Set(propertyName, texture); }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public Shader()
		{
		}

		// Every name is found: one shader object per name.
		public static Shader Find(string name)
		{
			lock (found)
			{
				if (!found.TryGetValue(name, out Shader s) || s == null)
					found[name] = s = new Shader { name = name };
				return s;
			}
		}
	}
}
