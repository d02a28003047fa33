/*
 * Keeps the attached GameObject alive across scene loads from Awake.
 */
using UnityEngine;


namespace RALNEZO
{
	public class DontDestroy : MonoBehaviour
	{
		private void Awake()
		{
			DontDestroyOnLoad (gameObject);
		}
	}
}
