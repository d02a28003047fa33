// Stand-in for the Unity engine: UnityEngine.QualitySettings (keeps the values set; the level is an index into names).
namespace UnityEngine
{
	public static class QualitySettings
	{
		static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_Level = 3;

		public static string[] names { get { return (string[])s_Names.Clone(); } }

		public static int GetQualityLevel() { return s_Level; }

		/// <summary>
		/// applyExpensiveChanges is ignored and only the level index is stored, so the properties
		/// below keep their values whatever the level; Unity instead applies the chosen level's
		/// settings to them.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);
		}

		public static void IncreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(s_Level + 1, applyExpensiveChanges); }
		public static void DecreaseLevel(bool applyExpensiveChanges = false) { SetQualityLevel(s_Level - 1, applyExpensiveChanges); }

		public static int pixelLightCount { get; set; } = 2;
		public static int masterTextureLimit { get; set; } = 0;
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int antiAliasing { get; set; } = 0;
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
		public static int shadowCascades { get; set; } = 2;
		public static float shadowDistance { get; set; } = 40f;
		public static BlendWeights blendWeights { get; set; } = BlendWeights.TwoBones;
		public static int vSyncCount { get; set; } = 1;
		public static float lodBias { get; set; } = 1f;
		public static int maximumLODLevel { get; set; } = 0;
		public static int particleRaycastBudget { get; set; } = 256;
	}
}
