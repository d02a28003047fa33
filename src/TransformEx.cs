using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
	public static class TransformEx
	{
		/// <summary>
		/// Calls func on the transform's object and on every object below it, parents first.
		/// </summary>
		public static void Recursive(this Transform tx, Action<GameObject> func)
		{
			if (null == tx)
				return;

			GameObjectEx.Recursive(tx.gameObject, func);
		}

		/// <summary>
		/// Destroys every child (at the end of the frame, as Destroy does) and detaches them at once,
		/// so childCount is 0 on return.
		/// </summary>
		public static void RemoveAllChidren(this Transform tx)
		{
			List<Transform> children = new List<Transform>();
			foreach (Transform child in tx)
				children.Add(child);

			tx.DetachChildren();
			foreach (Transform child in children)
				UnityEngine.Object.Destroy(child.gameObject);
		}

		/// <summary>
		/// Puts an interface object over a world position: through the main camera's viewport onto
		/// the interface camera, at the interface plane (z 0 in the viewport).
		/// </summary>
		public static void SetWorld2UIPos(this Transform tx, Vector3 worldPos)
		{
			Camera worldCam = Camera.main;
			Camera uiCam = UICamera.mainCamera;
			if (null == worldCam || null == uiCam)
				return;

			Vector3 vp = worldCam.WorldToViewportPoint(worldPos);
			vp.z = 0.0f;
			tx.position = uiCam.ViewportToWorldPoint(vp);
		}
	}
}
