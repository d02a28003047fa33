using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// On the entrance and exit gates of a cell (the gate prefabs, tagged EntranceGate or
	/// ExitGate, on the gate layer): tells a passing car which cell the gate belongs to.
	/// </summary>
	public class ICellGate : MonoBehaviour
	{
		Cell mCell;

		/// <summary>
		/// The cell the gate hangs under, found once.
		/// </summary>
		public Cell cell
		{
			get
			{
				for (Transform tx = transform.parent; null == mCell && null != tx; tx = tx.parent)
				{
					mCell = tx.GetComponent<Cell>();
				}
				return mCell;
			}
		}
	}
}
