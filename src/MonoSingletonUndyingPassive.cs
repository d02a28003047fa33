using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton that outlives scene loads and is created only by CREATE(). INST never
/// creates it: it is null until CREATE() has run (or one has been placed in a scene).
/// </summary>
public class MonoSingletonUndyingPassive<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T INST
	{
		get
		{
			// Also answers while the instance is being created (its Awake runs inside AddComponent).
			if (null == _instance)
				_instance = FindObjectOfType(typeof(T)) as T;

			return _instance;
		}
	}

	public static void CREATE()
	{
		if (null != INST)
			return;

		GameObject obj = new GameObject("(singleton) " + typeof(T).ToString());
		DontDestroyOnLoad(obj);
		_instance = obj.AddComponent<T>();
	}
}
