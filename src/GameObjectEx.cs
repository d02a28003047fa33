using System;
using UnityEngine;

namespace RALNEZO
{
	public static class GameObjectEx
	{
		/// <summary>
		/// Calls func on the object and on every object below it, active or not, parents first.
		/// </summary>
		public static void Recursive(this GameObject go, Action<GameObject> func)
		{
			if (null == go)
				return;

			func(go);
			foreach (Transform child in go.transform)
				Recursive(child.gameObject, func);
		}

		/// <summary>
		/// As Recursive, passing param to each call.
		/// </summary>
		public static void Recursive<T>(this GameObject go, T param, Action<GameObject, T> func)
		{
			if (null == go)
				return;

			func(go, param);
			foreach (Transform child in go.transform)
				Recursive(child.gameObject, param, func);
		}

		/// <summary>
		/// For a texture that may be null (no type to infer T from).
		/// </summary>
		public static void Recursive(this GameObject go, Texture param, Action<GameObject, Texture> func)
		{
			Recursive<Texture>(go, param, func);
		}

		/// <summary>
		/// Makes the object a child of parent, keeping its world position, rotation and scale.
		/// </summary>
		public static void SetParent(this GameObject go, Transform parent)
		{
			go.transform.parent = parent;
		}

		public static void SetParent(this GameObject go, GameObject parent)
		{
			go.transform.parent = (null == parent) ? null : parent.transform;
		}

		public static void SetLayerRecursive(this GameObject go, int layer)
		{
			Recursive(go, x => x.layer = layer);
		}

		/// <summary>
		/// The nearest object of that name below go (breadth first), or null.
		/// </summary>
		public static GameObject FindDownward(this GameObject go, string name)
		{
			System.Collections.Generic.Queue<Transform> queue = new System.Collections.Generic.Queue<Transform>();
			queue.Enqueue(go.transform);
			while (0 < queue.Count)
			{
				foreach (Transform child in queue.Dequeue())
				{
					if (child.name == name)
						return child.gameObject;
					queue.Enqueue(child);
				}
			}
			return null;
		}
	}
}
