using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A building waiting to be placed: which prefab, in which cell, and its pose in that cell's
	/// space.
	/// </summary>
	public class BuildingMemento
	{
		public Cell cell;
		public BuildingPrefab prefabInfo;
		public Vector3 pos;
		public Quaternion rot;
	}
}
