/*
 * Removes its own GameObject as soon as Unity wakes this component.
 */
using UnityEngine;

namespace RALNEZO
{
	public class DestroyOnAwake : MonoBehaviour
	{
		void Awake()
		{
			Destroy (gameObject);
		}
	}
}
