using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The race's cinematic camera and the director that says what it is doing; while it takes a
	/// photograph, the weather effects follow that camera instead of the main one.
	/// </summary>
	public class CinematicManager : MonoSingleton<CinematicManager>
	{
		public class Director
		{
			public CAMSTATE CamState = CAMSTATE.None;
		}

		public Director director = new Director();
		public Camera CinematicCamera;
	}
}
