/*
 * Empty marker that DragWidget looks for among a drop surface's parents.
 */
using UnityEngine;

namespace RALNEZO
{
	public class DragContainerBase : MonoBehaviour {
	}
}
