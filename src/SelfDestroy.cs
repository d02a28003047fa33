using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Destroys its object lifeTime seconds after it starts.
	/// </summary>
	public class SelfDestroy : MonoBehaviour
	{
		public float lifeTime = 1f;

		void Start()
		{
			Destroy(gameObject, lifeTime);
		}
	}
}
