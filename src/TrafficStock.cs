/*
 * Speed state of a traffic car, reset on first start and again each time a pooled car is
 * re-enabled: it sets the configured maximum speed (converted from km/h) as the current speed and
 * clears dead.
 */
using UnityEngine;

namespace RALNEZO
{
	public class TrafficStock : CarStock
	{
		public bool dead;

		//////////////////////////////////////////////////////////////////////////
		// SetUp & TearDown
		//////////////////////////////////////////////////////////////////////////
		#region SetUp & TearDown

		protected override void DcStart()
		{
			Open();
		}

		protected override void _OnEnable()
		{
			Open();
		}

		private void Open()
		{
			float km = MonoSingletonUndying<Pref>.Inst.traffic.maxSpeedKM;
			mMaxSpeed = Utility.KMH2MSec( km );
			mCurSpeed = mMaxSpeed;
			dead = false;
			
			// Current equals maximum here, so the factor comes out as 1.
			mSpeedFactor = Mathf.Min( 1.0f, mCurSpeed / mMaxSpeed );
		}
		#endregion SetUp & TearDown
	}
}
