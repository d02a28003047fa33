/*
 * Empty component: its Start and Update methods do nothing.
 */
using UnityEngine;

public class MonoSingletonHolder : MonoBehaviour
{
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
