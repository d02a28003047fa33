using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A building prefab of a group, with what placing it needs: its bounds (all nodes) and the
	/// bounds of its geometry, its layer, and the id its instances are pooled under.
	/// </summary>
	public class BuildingPrefab
	{
		public int id;
		public GameObject prefab;
		public Bounds bounds;
		public Bounds geomBounds;
		public int layer;
	}
}
