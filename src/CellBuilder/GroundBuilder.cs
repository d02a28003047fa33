using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO.CellBuilder
{
	/// <summary>
	/// Builds the cell's road and roadside meshes from the rows that PrototypeBuilder samples
	/// along the track: each row is a pair of points one unit to the right and to the left of the
	/// centre line, in the cell's space.
	/// </summary>
	public class GroundBuilder
	{
		public static void Execute(Cell cell, List<Vector3> halfWidthVertices, int split)
		{
			TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			float half = buildTime.trackHalfWidth;
			float outer = half + buildTime.sideWidth;
			int rows = Mathf.Min(split + 1, halfWidthVertices.Count / 2);

			List<Vector3> road = new List<Vector3>();
			List<Vector3> side = new List<Vector3>();
			List<float> vs = new List<float>();
			float v = 0f;
			for (int i = 0; i < rows; ++i)
			{
				Vector3 center = (halfWidthVertices[i * 2] + halfWidthVertices[i * 2 + 1]) * 0.5f;
				Vector3 right = (halfWidthVertices[i * 2] - halfWidthVertices[i * 2 + 1]) * 0.5f;
				if (0 < i)
				{
					Vector3 prev = (halfWidthVertices[i * 2 - 2] + halfWidthVertices[i * 2 - 1]) * 0.5f;
					v += Vector3.Distance(center, prev) * buildTime.roadTexture_V;
				}
				vs.Add(v);

				road.Add(center - right * half);
				road.Add(center + right * half);
				// left strip, then right strip
				side.Add(center - right * outer);
				side.Add(center - right * half);
				side.Add(center + right * half);
				side.Add(center + right * outer);
			}

			SetMesh(cell.roadRender, Strips(road, vs, 1, "Road"));
			SetMesh(cell.outsideRender, Strips(side, vs, 2, "Outside"));
		}

		/// <summary>
		/// vertices hold, row by row, strips left-to-right pairs; u runs across each strip and v
		/// along the road. Faces point up.
		/// </summary>
		internal static Mesh Strips(List<Vector3> vertices, List<float> vs, int strips, string name)
		{
			int perRow = strips * 2;
			int rows = vertices.Count / perRow;
			Vector2[] uv = new Vector2[vertices.Count];
			List<int> triangles = new List<int>();

			for (int row = 0; row < rows; ++row)
			{
				for (int s = 0; s < strips; ++s)
				{
					int l = row * perRow + s * 2;
					uv[l] = new Vector2(0f, vs[row]);
					uv[l + 1] = new Vector2(1f, vs[row]);
					if (0 < row)
					{
						int l0 = l - perRow;
						triangles.AddRange(new int[] { l0, l, l + 1, l0, l + 1, l0 + 1 });
					}
				}
			}

			Mesh mesh = new Mesh();
			mesh.name = name;
			mesh.vertices = vertices.ToArray();
			mesh.uv = uv;
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		internal static void SetMesh(Renderer renderer, Mesh mesh)
		{
			if (null == renderer)
			{
				return;
			}
			MeshFilter filter = renderer.GetComponent<MeshFilter>();
			if (null == filter)
			{
				filter = renderer.gameObject.AddComponent<MeshFilter>();
			}
			filter.mesh = mesh;
		}
	}
}
