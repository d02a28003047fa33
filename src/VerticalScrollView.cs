/*
 * A UIScrollView subtype that adds no members of its own.
 */
using UnityEngine;

namespace RALNEZO
{
	public class VerticalScrollView : UIScrollView
	{
	}
}
