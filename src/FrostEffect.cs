using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The frozen-window camera effect of snowy weather; WeatherControl turns it on and off.
	/// Drawing it is the renderer's part.
	/// </summary>
	public class FrostEffect : MonoBehaviour
	{
	}
}
