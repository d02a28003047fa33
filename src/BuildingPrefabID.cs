using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Marks a building instance with the BuildingPrefab id it is pooled under.
	/// </summary>
	public class BuildingPrefabID : MonoBehaviour
	{
		public int id;
	}
}
