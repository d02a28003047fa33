// Stand-in for the Unity engine: UnityEngine.Light, LensFlare and Projector (keep the values set on them; nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
	}

	public class LensFlare : Behaviour
	{
	}

	public class Projector : Behaviour
	{
		public float aspectRatio { get; set; } = 1f;
		public float orthographicSize { get; set; } = 10f;
	}
}
