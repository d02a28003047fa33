// Stand-in for the Unity engine: UnityEngine.Renderer, MeshRenderer and MeshFilter (keep their values; Unity's per-object copy rule for material and mesh).
namespace UnityEngine
{
	public class Renderer : Component
	{
		// Never changed in place, so a field-by-field copy of this component shares nothing mutable.
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// The world box of the mesh beside it, or an empty box at the object's position.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				return WorldBounds(transform, mesh.bounds);
			}
		}

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
				m[0] = value;
				mats = m;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// Reading gives this renderer its own copy of the shared material, made once.
		public Material material
		{
			get { return Own(0); }
			set
			{
				sharedMaterial = value;
				if (value != null)
					value.holder = this;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++)
					Own(i);
				return (Material[])mats.Clone();
			}
			set
			{
				sharedMaterials = value;
				foreach (Material m in mats)
					if (m != null)
						m.holder = this;
			}
		}

		Material Own(int i)
		{
			if (i >= mats.Length || mats[i] == null)
				return null;
			if (!ReferenceEquals(mats[i].holder, this))
			{
				Material copy = new Material(mats[i]);
				copy.name = (mats[i].name ?? "") + " (Instance)";
				copy.holder = this;
				Material[] m = (Material[])mats.Clone();
				m[i] = copy;
				mats = m;
			}
			return mats[i];
		}

		// The axis-aligned world box around a local box.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 lo = local.min, hi = local.max;
			Bounds b = new Bounds(t.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			return b;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// Reading gives this filter its own copy of the shared mesh (a new empty mesh when there is none).
		public Mesh mesh
		{
			get
			{
				Mesh shared = sharedMesh;
				if (shared == null)
					sharedMesh = new Mesh { holder = this };
				else if (!ReferenceEquals(shared.holder, this))
					sharedMesh = new Mesh(shared) { holder = this };
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				if (value != null)
					value.holder = this;
			}
		}
	}
}
