using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO.CellBuilder
{
	/// <summary>
	/// Paints the lane lines of a cell (when the track pref asks for line geometry): a solid
	/// centre line and dashed lines between the lanes of each side, a dash on every other row
	/// (PrototypeBuilder makes the row count even). They go on a "Line" child drawn with the
	/// road's material.
	/// </summary>
	public class Linebuilder
	{
		public static void Execute(Cell cell, List<Vector3> halfWidthVertices, int split)
		{
			TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			if (!buildTime.useLineGeometry)
			{
				return;
			}

			int rows = Mathf.Min(split + 1, halfWidthVertices.Count / 2);
			float halfLine = buildTime.lineWidth * 0.5f;
			List<Vector3> vertices = new List<Vector3>();
			List<int> triangles = new List<int>();

			for (int lane = 1 - buildTime.laneCount; lane < buildTime.laneCount; ++lane)
			{
				float shift = lane * buildTime.laneWidth;
				for (int row = 1; row < rows; ++row)
				{
					// the centre line is solid, the others dashed
					if (0 != lane && 0 == row % 2)
					{
						continue;
					}

					int first = vertices.Count;
					for (int r = row - 1; r <= row; ++r)
					{
						Vector3 center = (halfWidthVertices[r * 2] + halfWidthVertices[r * 2 + 1]) * 0.5f;
						Vector3 right = (halfWidthVertices[r * 2] - halfWidthVertices[r * 2 + 1]) * 0.5f;
						// a little above the road
						center.y += 0.01f;
						vertices.Add(center + right * (shift - halfLine));
						vertices.Add(center + right * (shift + halfLine));
					}
					triangles.AddRange(new int[] { first, first + 2, first + 3, first, first + 3, first + 1 });
				}
			}

			Mesh mesh = new Mesh();
			mesh.name = "Line";
			mesh.vertices = vertices.ToArray();
			mesh.uv = new Vector2[vertices.Count];
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			GameObject line = new GameObject("Line");
			line.transform.parent = cell.transform;
			line.transform.localPosition = Vector3.zero;
			line.transform.localRotation = Quaternion.identity;
			line.AddComponent<MeshFilter>().mesh = mesh;
			MeshRenderer renderer = line.AddComponent<MeshRenderer>();
			if (null != cell.roadRender)
			{
				renderer.sharedMaterial = cell.roadRender.sharedMaterial;
			}
		}
	}
}
