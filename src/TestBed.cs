/*
 * Does nothing each step: FixedUpdate calls FollowPlayer, whose body is empty.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

public class TestBed : MonoBehaviour
{
	void Start () {
	}

	void Update() {
	}

	void FixedUpdate () {
		FollowPlayer();
	}
	
	void FollowPlayer()
	{
	}
}
