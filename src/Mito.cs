/*
 * Logs an error through Dev.Log.Error as soon as the component wakes.
 */
using UnityEngine;
using RALNEZO;

public class Mito : MonoBehaviour
{
    TweenNumber tweenNumber;

    void Awake ()
    {
        Dev.Log.Error(" ??????????");
	}
}
