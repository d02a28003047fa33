// Stand-in for the Glow 11 image effect: the Glow11 camera component keeps the settings put on it and draws nothing.
using UnityEngine;

namespace Glow11
{
	public enum BlurMode
	{
		Default,
		Advanced,
		HighQuality,
		UnityBlur
	}

	public enum Resolution
	{
		Full,
		Half,
		Quarter
	}

	public class Glow11 : MonoBehaviour
	{
		public BlurMode blurMode;
		public Resolution rerenderResolution;
		public bool reuseDepth;
	}
}
