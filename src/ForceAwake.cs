/*
 * Activates every GameObject in the target array on Awake, then removes this component.
 */
using UnityEngine;

namespace RALNEZO
{
public class ForceAwake : MonoBehaviour
{
	public GameObject[] target;

	public ForceAwake()
	{
	}

	// Use this for initialization
	public void Awake ()
	{
		if(null != target)
		foreach(var o in target)
			o.SetActive(true);

		Destroy(this);
	}
}
}
