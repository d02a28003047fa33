/*
 * An empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ScrollViewSlot : MonoBehaviour
	{
		

	}
}
