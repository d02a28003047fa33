/*
 * Gives lazy, scene-wide access to one component of type T. Inst caches the first instance found
 * in the scene. If none is found, it creates a GameObject named after the type and adds the
 * component to it.
 */
using UnityEngine;
using RALNEZO;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	public static T Inst
	{
		get
		{
			if (null != _instance)
				return _instance;

			T[] objs = FindObjectsOfType(typeof(T)) as T[];
			Evaluation.ASSERT(objs.Length < 2);
			
			if(objs == null || objs.Length == 0)
			{
				GameObject obj = new GameObject();
				_instance = obj.AddComponent<T>();
				obj.name = "(singleton) " + typeof(T).ToString();
			}
			else
				_instance = objs[0];
			
			return _instance;
		}
	}

	public static T INST() { return Inst; }

	public static bool IsExist()
	{
		// Searches the scene on every call and never fills or reads the cached instance.
		var objs = FindObjectsOfType(typeof(T)) as T[];
		
		if (null != objs && 0 < objs.Length)
			return true;
		
		return false;
	}
}
