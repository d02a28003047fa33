using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A landmark of the skyline (on the landmark prefabs): its billboard picture and mask, its
	/// size, where it stands (distance and angle around the player's start, bottom at
	/// skyLineHeight), and its tint under each weather.
	/// </summary>
	public class Landmark : MonoBehaviour
	{
		[System.Serializable]
		public class WeatherColor
		{
			public string weather;
			public Color color = Color.white;
		}

		public Texture texture;
		public Texture mask;
		public float width = 100f;
		public float height = 100f;
		public float distance = 1000f;
		public float angle = 0f;
		public float skyLineHeight = 0f;
		public WeatherColor[] colors;

		/// <summary>
		/// The tint for the named weather; white when it has none.
		/// </summary>
		public Color GetColor(string weatherName)
		{
			if (null != colors)
			{
				foreach (WeatherColor each in colors)
				{
					if (weatherName == each.weather)
					{
						return each.color;
					}
				}
			}
			return Color.white;
		}
	}
}
