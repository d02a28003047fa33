using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Turns the wheels of the player's car body: every wheel rolls with the car's speed and the
	/// front ones steer with the wheel input. Wheels are the nodes of the body whose names start
	/// with "Wheel"; the ones ahead of the body's middle are the front ones.
	/// </summary>
	public class WheelGeom : MonoBehaviour
	{
		class WheelInfo
		{
			public Transform tx;
			public Quaternion rest;
			public bool front;
			public float radius;
			public float roll;
		}

		List<WheelInfo> wheels = new List<WheelInfo>();
		PlayerStock stock;

		public void UpdateWheelInfo(PlayerStock owner, GameObject geometry)
		{
			stock = owner;
			wheels.Clear();
			if (null == geometry)
			{
				return;
			}

			Transform body = geometry.transform;
			foreach (Transform tx in geometry.GetComponentsInChildren<Transform>(true))
			{
				if (!tx.name.StartsWith("Wheel", System.StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}

				WheelInfo wheel = new WheelInfo();
				wheel.tx = tx;
				wheel.rest = tx.localRotation;
				wheel.front = 0f < body.InverseTransformPoint(tx.position).z;
				wheel.radius = null != tx.renderer ? Mathf.Max(tx.renderer.bounds.extents.y, 0.1f) : 0.35f;
				wheels.Add(wheel);
			}
		}

		void Update()
		{
			if (null == stock)
			{
				return;
			}

			foreach (WheelInfo wheel in wheels)
			{
				wheel.roll = Mathf.Repeat(wheel.roll + stock.curSpeed * Time.deltaTime / wheel.radius * Mathf.Rad2Deg, 360f);
				Quaternion steer = wheel.front ? Quaternion.Euler(0f, stock.LocalWheelDir, 0f) : Quaternion.identity;
				wheel.tx.localRotation = wheel.rest * steer * Quaternion.Euler(wheel.roll, 0f, 0f);
			}
		}
	}
}
