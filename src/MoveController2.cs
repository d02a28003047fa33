/*
 * Declares an empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class MoveController2 : MonoBehaviour 
{
    void Start()
    {
    }

    void Update()
    {
    }
}
