using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	/// <summary>
	/// Start destroys the whole object, so vehicleName and i are never read here.
	/// </summary>
	public class IngameVehicleChanger : MonoBehaviour
	{
		public string vehicleName;
		public int i;

		// Use this for initialization
		void Start ()
		{
			// 차량 변경 보조기 초기화. 따로 할게 없어서 없앰
			Destroy(gameObject);
		}

		void OnEnable()
		{
		}
	}
}
