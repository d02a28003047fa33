// Stand-in for the Unity engine: UnityEngine.Mesh (keeps its arrays; real bounds and normals).
namespace UnityEngine
{
	public class Mesh : Object
	{
		// Arrays are copied in and out and never changed in place, so copies of a mesh may share them.
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uv2s = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		internal Object holder;	// the MeshFilter that owns this copy

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			verts = source.verts;
			norms = source.norms;
			uvs = source.uvs;
			uv2s = source.uv2s;
			cols = source.cols;
			tris = source.tris;
			bounds = source.bounds;
			name = (source.name ?? "") + " Instance";
		}

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(uv2s); } set { uv2s = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public int vertexCount { get { return verts.Length; } }
		public Bounds bounds { get; set; }

		// Setting the triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return Copy(tris); }
			set
			{
				tris = Copy(value);
				RecalculateBounds();
			}
		}

		public void Clear()
		{
			verts = new Vector3[0];
			norms = new Vector3[0];
			uvs = new Vector2[0];
			uv2s = new Vector2[0];
			cols = new Color[0];
			tris = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts)
				b.Encapsulate(v);
			bounds = b;
		}

		// Each vertex gets the normalized sum of its triangles' face normals.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a < 0 || b < 0 || c < 0 || a >= n.Length || b >= n.Length || c >= n.Length)
					continue;
				Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			norms = n;
		}

		public void Optimize()
		{
		}
	}
}
