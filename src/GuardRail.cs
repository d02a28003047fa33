using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The two rails (children Left and Right, on the guard-rail layer) that go with one car:
	/// they stand at the road edges beside it, along the track, so the car bumps into them there.
	/// </summary>
	public class GuardRail : MonoBehaviour
	{
		public CarStock CarStock;
		public Transform Target;

		void Start()
		{
			float half = MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth;
			Place(transform.FindChild("Left"), -half);
			Place(transform.FindChild("Right"), half);
		}

		static void Place(Transform rail, float x)
		{
			if (null == rail)
			{
				return;
			}
			Vector3 local = rail.localPosition;
			local.x = x;
			rail.localPosition = local;
		}

		/// <summary>
		/// Follows the car's snap onto the centre line; the rails go once their car is gone.
		/// </summary>
		void FixedUpdate()
		{
			if (null == Target)
			{
				Destroy(gameObject);
				return;
			}
			if (null == CarStock || null == CarStock.cell)
			{
				return;
			}

			Vector3 snap, dir;
			if (CarStock.cell.SnapToCenter(Target.position, out snap, out dir))
			{
				transform.position = snap;
				transform.rotation = Quaternion.LookRotation(dir);
			}
		}
	}
}
