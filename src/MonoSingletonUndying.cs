using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton that outlives scene loads. Inst and INST() find the one in the scene,
/// or create it on its own object, kept with DontDestroyOnLoad.
/// </summary>
public class MonoSingletonUndying<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Inst
	{
		get
		{
			if (null == _instance)
				INST();

			return _instance;
		}
	}

	public static void INST()
	{
		if (null != _instance)
			return;

		// The new component's Awake runs inside AddComponent, before _instance is set; a lookup
		// made from there finds it in the scene instead of creating a second one.
		_instance = FindObjectOfType(typeof(T)) as T;
		if (null != _instance)
			return;

		GameObject obj = new GameObject("(singleton) " + typeof(T).ToString());
		DontDestroyOnLoad(obj);
		_instance = obj.AddComponent<T>();
	}
}
