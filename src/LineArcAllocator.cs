using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Lines a cell whose turn has a straight lead-in: the edges run along the lead-in and on
	/// around the arc, so the arc's filling covers it.
	/// </summary>
	public class LineArcAllocator
	{
		public static void Alloc(Define.ObjectPositionLayer layer, Cell cell, float distance, Transform holder)
		{
			ArcAllocator.Alloc(layer, cell, distance, holder);
		}
	}
}
