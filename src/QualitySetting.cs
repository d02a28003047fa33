/*
 * Drives a quality options panel built from NGUI popups and sliders. Start fills each popup with
 * fixed option strings, snapshots the scene's lights, sets initialized and then hides the panel.
 * Upload reads the current QualitySettings, light shadows, glow state and traffic preference into
 * the controls. The handlers write control values back, mostly by matching the chosen string
 * against its list so that the index maps onto an engine value. Toggle, Increase and Decrease are
 * reached through QualityUI events.
 */
using UnityEngine;

namespace RALNEZO
{
	public class QualitySetting : MonoBehaviour, EventManager.IHandler
	{
		[System.Serializable]
		public class Rendering
		{
			public UIPopupList glow;
			public UIPopupList pixelLightCount;
			public UIPopupList textureQuality;
			public UIPopupList anisotropicTextures;
			public UIPopupList antiAliasing;
			public UIPopupList softParticles;
			
			/// <summary>
			/// These lists are built in Start, not serialized. Each string's position is what
			/// Upload and the handlers convert to and from engine values, so reordering entries
			/// changes the mapping.
			/// </summary>
			[System.NonSerialized] public string[] glowList;
			[System.NonSerialized] public string[] pixelLightCountList;
			[System.NonSerialized] public string[] textureQualityList;
			[System.NonSerialized] public string[] anisotropicTexturesList;
			[System.NonSerialized] public string[] antiAliasingList;
			[System.NonSerialized] public string[] softParticlesList;
		}
		
		[System.Serializable]
		public class Shadows
		{
			public UIPopupList shadows;
			public UIPopupList shadowResolution;
			public UIPopupList shadowProjection;
			public UIPopupList shadowCascades;
			
			public UISlider shadowDistance;
			public DCLabel shadowDistanceLabel;
			public int shadowMin;
			public int shadowMax;
			
			[System.NonSerialized] public string[] shadowsList;
			[System.NonSerialized] public string[] shadowResolutionList;
			[System.NonSerialized] public string[] shadowProjectionList;
			[System.NonSerialized] public string[] shadowCascadesList;
		}
		
		[System.Serializable]
		public class Other
		{
			public UIPopupList blendWieghts;
			public UIPopupList VSyncCount;
			
			public UISlider LodBias;
			public DCLabel LodBiasLabel;
			public float LodBiasMin;
			public float LodBiasMax;
			
			public UIPopupList maximumLODLevel;
			public UIPopupList particleRaycastBudget;
			
			[System.NonSerialized] public string[] blendWieghtsList;
			[System.NonSerialized] public string[] VSyncCountList;
			[System.NonSerialized] public string[] maximumLODLevelList;
			[System.NonSerialized] public string[] particleRaycastBudgetList;
		}
		
		[System.Serializable]
		public class Game
		{
			public UISlider TrafficCount;
			public DCLabel TrafficCountLabel;
			public int TrafficCountMax;
			
			public UIPopupList UI;
			[System.NonSerialized] public string[] UIList;
		}
		
		public UILabel title;
		
		public Rendering	rendering;
		public Shadows		shadows;
		public Other		other;
		public Game			game;
		
		/// <summary>
		/// Pairs each light found at Start with the shadow type it had then; Upload and
		/// ShadowQuality read and write light.shadows directly.
		/// </summary>
		private struct LightInfo
		{
			public Light light;
			public LightShadows shadow;
		}
		private LightInfo[] lights;
		
		private bool initialized = false;
		
		private void Start()
		{
			QualityUI.Register(this);
			
			// Only lights present when Start runs are captured; lights created later are neither
			// shown nor changed by the shadow controls.
			Light[] lights = FindObjectsOfType<Light>();
			this.lights = new LightInfo[lights.Length];
			for (int i = 0; i < lights.Length; ++i)
			{
				Light light = lights[i];
				
				LightInfo li = new LightInfo();
				li.light = light;
				li.shadow = light.shadows;
				
				this.lights[i] = li;
			}
			
			this.rendering.glowList = new string[] {
				"Yes",
				"No"
			};
			
			this.rendering.pixelLightCountList = new string[] {
				"0",
				"1",
				"2",
				"3",
				"4"
			};
			
			this.rendering.textureQualityList = new string[] {
				"Full Res",
				"Half Res",
				"Quater Res",
				"Eight Res"
			};
			
			this.rendering.anisotropicTexturesList = new string[] {
				"Disabled",
				"Per Texture",
				"Forced On"
			};
			
			this.rendering.antiAliasingList = new string[] {
				"Disabled",
				"2x Multi Sampling",
				"4x Multi Sampling",
				"8x Multi Sampling"
			};
			
			this.shadows.shadowsList = new string[] {
				"Disable Shadows",
				"Hard Shadows Only",
				"Hard and Soft Shadows"
			};
			
			this.shadows.shadowResolutionList = new string[] {
				"Low Resolution",
				"Medium Resolution",
				"High Resolution",
				"Very High Resolution"
			};
			
			this.shadows.shadowProjectionList = new string[] {
				"Close Fit",
				"Stable Fit"
			};
			
			this.shadows.shadowCascadesList = new string[] {
				"No Cascades",
				"Two Cascades",
				"Four Cascades"
			};
			
			this.other.blendWieghtsList = new string[] {
				"1 Bone",
				"2 Bones",
				"4 Bones"
			};
			
			this.other.VSyncCountList = new string[] {
				"Dont Sync",
				"Every VBlank",
				"Every Second VBlank"
			};
			
			this.other.maximumLODLevelList = new string[] {
				"0",
				"1",
				"2"
			};

			this.other.particleRaycastBudgetList = new string[] {
				"4",
				"16",
				"64",
				"256",
				"1024",
				"4096"
			};
			
			this.game.UIList = new string[] {
				"Yes",
				"No"
			};

			// The DCLabel limits come from the inspector ranges; the slider handlers read their
			// values back by parsing these labels' text.
			this.shadows.shadowDistanceLabel.min = this.shadows.shadowMin;
			this.shadows.shadowDistanceLabel.max = this.shadows.shadowMax;

			this.other.LodBiasLabel.min = this.other.LodBiasMin;
			this.other.LodBiasLabel.max = this.other.LodBiasMax;
			
			this.game.TrafficCountLabel.min = 0;
			this.game.TrafficCountLabel.max = this.game.TrafficCountMax;

			InitPopup(this.rendering.glow, this.rendering.glowList);
			InitPopup(this.rendering.pixelLightCount, this.rendering.pixelLightCountList);
			InitPopup(this.rendering.textureQuality, this.rendering.textureQualityList);
			InitPopup(this.rendering.anisotropicTextures, this.rendering.anisotropicTexturesList);
			InitPopup(this.rendering.antiAliasing, this.rendering.antiAliasingList);
			
			InitPopup(this.shadows.shadows, this.shadows.shadowsList);
			InitPopup(this.shadows.shadowResolution, this.shadows.shadowResolutionList);
			InitPopup(this.shadows.shadowProjection, this.shadows.shadowProjectionList);
			InitPopup(this.shadows.shadowCascades, this.shadows.shadowCascadesList);
			
			InitPopup(this.other.blendWieghts, this.other.blendWieghtsList);
			InitPopup(this.other.VSyncCount, this.other.VSyncCountList);
			InitPopup(this.other.maximumLODLevel, this.other.maximumLODLevelList);
			InitPopup(this.other.particleRaycastBudget, this.other.particleRaycastBudgetList);
			
			InitPopup(this.game.UI, this.game.UIList);
			
			// Handlers return early until this flag is set, so any handler invoked before this
			// point cannot change settings.
			this.initialized = true;
			
			// Start only runs on an active object, so this Toggle hides the panel once setup is
			// done.
			Toggle();
		}
		
		void OnDestroy()
		{
			QualityUI.Unregister(this);
		}
		
		/// <summary>
		/// Upload runs only when the panel becomes active, so it shows the settings current at
		/// opening.
		/// </summary>
		private void Toggle()
		{
			gameObject.SetActive(!gameObject.activeSelf);
			
			if (gameObject.activeSelf)
			{
				Upload();
			}
		}
		
		/// <summary>
		/// Replaces rather than appends the items, so a second call leaves one copy of the list.
		/// </summary>
		private void InitPopup(UIPopupList popup, string[] data)
		{
			popup.items.Clear();
			
			foreach (string s in data)
			{
				popup.items.Add(s);
			}
		}
		
		/// <summary>
		/// Steps the engine quality level, then refreshes the controls, since a level change alters
		/// the values they show.
		/// </summary>
		public void Increase()
		{
			QualitySettings.IncreaseLevel();
			Upload();
		}
		
		public void Decrease()
		{
			QualitySettings.DecreaseLevel();
			Upload();
		}
		
		public void Upload()
		{
			int quality = QualitySettings.GetQualityLevel();
			// Example: level 2 shows "2 - " followed by QualitySettings.names[2].
			title.text = string.Format("{1} - {0}", QualitySettings.names[quality], quality);
			
			bool glowVal = false;
			GameObject main_camera = GameObject.FindWithTag("MainCamera");
			if (null != main_camera)
			{
				Glow11.Glow11 glow = main_camera.GetComponent<Glow11.Glow11>();
				if (null != glow)
				{
					glowVal = glow.enabled;
				}
			}
			// Index 0 ("Yes") means the Glow11 component on the main camera is enabled; a missing
			// camera or component shows "No".
			this.rendering.glow.value = this.rendering.glowList[glowVal ? 0 : 1];
			
			this.rendering.pixelLightCount.value = QualitySettings.pixelLightCount.ToString();
			
			// masterTextureLimit 0 to 3 picks Full Res through Eight Res directly.
			this.rendering.textureQuality.value = this.rendering.textureQualityList[QualitySettings.masterTextureLimit];
			
			this.rendering.anisotropicTextures.value = this.rendering.anisotropicTexturesList[(int)QualitySettings.anisotropicFiltering];
			
			// Multisample counts 0, 2, 4 and 8 map to indices 0, 1, 2 and 3 via log2. Zero is
			// handled separately because its log is not finite.
			int mask = QualitySettings.antiAliasing == 0 ? 0 : (int)Mathf.Log(QualitySettings.antiAliasing, 2);
			this.rendering.antiAliasing.value = this.rendering.antiAliasingList[mask];
			
			// Shows the strongest shadow type among the captured lights (None < Hard < Soft); with
			// no lights the value stays at index 0.
			LightShadows max = 0;
			foreach (LightInfo lightInfo in lights)
			{
				if (max < lightInfo.light.shadows)
				{
					max = lightInfo.light.shadows;
				}
			}
			this.shadows.shadows.value = this.shadows.shadowsList[(int)max];
			
			this.shadows.shadowProjection.value = this.shadows.shadowProjectionList[(int)QualitySettings.shadowProjection];
			
			// shadowCascades 0, 2 or 4 becomes index 0, 1 or 2.
			this.shadows.shadowCascades.value = this.shadows.shadowCascadesList[QualitySettings.shadowCascades / 2];
			
			// The slider value is distance over shadowMax, e.g. 50 with shadowMax 150 gives 0.33.
			this.shadows.shadowDistance.value = QualitySettings.shadowDistance / this.shadows.shadowMax;
			
			// BlendWeights values 1, 2 and 4 become indices 0, 1 and 2 via log2.
			this.other.blendWieghts.value = this.other.blendWieghtsList[(int)Mathf.Log((int)QualitySettings.blendWeights, 2)];
			
			this.other.VSyncCount.value = this.other.VSyncCountList[QualitySettings.vSyncCount];
			
			// Maps lodBias linearly into 0..1: with min 0.5 and max 2.5, a bias of 1.5 gives 0.5.
			this.other.LodBias.value = (QualitySettings.lodBias - this.other.LodBiasMin) / (this.other.LodBiasMax - this.other.LodBiasMin);
			
			this.other.particleRaycastBudget.value = QualitySettings.particleRaycastBudget.ToString();
			
			// The float casts keep the ratio fractional; integer division would give 0 for any
			// count below the maximum.
			this.game.TrafficCount.value = (float)Pref.Inst.trafficCreation.trafficCount / (float)this.game.TrafficCountMax;
			
			this.game.UI.value = this.game.UIList[0];
		}
		
		/// <summary>
		/// The first entry enables the camera's Glow11 and any other listed entry disables it; with
		/// no camera or component, nothing happens.
		/// </summary>
		public void Glow()
		{
			if (!initialized)
			{
				return;
			}
			
			GameObject main_camera = GameObject.FindWithTag("MainCamera");
			if (null == main_camera)
			{
				return;
			}
			
			Glow11.Glow11 glow = main_camera.GetComponent<Glow11.Glow11>();
			if (null == glow)
			{
				return;
			}
			
			string value = this.rendering.glow.value;
			for (int i = 0; i < this.rendering.glowList.Length; ++i)
			{
				if (value == this.rendering.glowList[i])
				{
					if (i == 0)
					{
						glow.enabled = true;
					}
					else
					{
						glow.enabled = false;
					}
					break;
				}
			}
		}
		
		public void TrafficCount()
		{
			if (!initialized)
			{
				return;
			}
			
			// Reads the count from the label text rather than the slider value and truncates any
			// fraction, so "12.7" stores 12.
			Pref.Inst.trafficCreation.trafficCount = (int)System.Convert.ToSingle(game.TrafficCountLabel.GetComponent<UILabel>().text);
		}
		
		public void UI()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.game.UI.value;
			for (int i = 0; i < this.game.UIList.Length; ++i)
			{
				if (value == this.game.UIList[i])
				{
					break;
				}
			}
		}
		
		public void ShadowQuality()
		{
			if (!initialized)
			{
				return;
			}
			
			// If the popup value matches no entry, qual stays 0 (LightShadows.None).
			LightShadows qual = (LightShadows)0;
			string value = this.shadows.shadows.value;
			for (int i = 0; i < this.shadows.shadowsList.Length; ++i)
			{
				if (value == this.shadows.shadowsList[i])
				{
					qual = (LightShadows)i;
					break;
				}
			}
			
			// Every captured light gets the same type, while Upload reports only the strongest
			// one.
			foreach (LightInfo lightInfo in lights)
			{
				lightInfo.light.shadows = qual;
			}
		}
		
		public void TextureQuality()
		{
			if (!initialized)
			{
				return;
			}
			
			for (int i = 0; i < this.rendering.textureQualityList.Length; ++i)
			{
				if (this.rendering.textureQuality.value == this.rendering.textureQualityList[i])
				{
					// The list index is the texture limit itself, e.g. "Half Res" sets 1.
					QualitySettings.masterTextureLimit = i;
					break;
				}
			}
		}
		
		public void PixelLightCount()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.rendering.pixelLightCount.value;
			// The entries are numeric strings, so the text converts straight to the light count.
			QualitySettings.pixelLightCount = System.Convert.ToInt32(value);
		}
		
		public void AnisotropicFiltering()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.rendering.anisotropicTextures.value;
			for (int i = 0; i < this.rendering.anisotropicTexturesList.Length; ++i)
			{
				if (value == this.rendering.anisotropicTexturesList[i])
				{
					QualitySettings.anisotropicFiltering = (AnisotropicFiltering)i;
					break;
				}
			}
		}
		
		public void AntiAliasing()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.rendering.antiAliasing.value;
			for (int i = 0; i < this.rendering.antiAliasingList.Length; ++i)
			{
				if (value == this.rendering.antiAliasingList[i])
				{
					// The inverse of Upload: index 0 to 3 gives 2^i = 1, 2, 4 or 8, and 1 is
					// turned into 0 to mean no multisampling.
					int index = (int)Mathf.Pow(2, i);
					if (index == 1)
					{
						index = 0;
					}
					
					QualitySettings.antiAliasing = index;
					break;
				}
			}
		}
		
		public void SoftVegetation()
		{
			if (!initialized)
			{
				return;
			}
		}
		
		public void ShadowProjection()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.shadows.shadowProjection.value;
			for (int i = 0; i < this.shadows.shadowProjectionList.Length; ++i)
			{
				if (value == this.shadows.shadowProjectionList[i])
				{
					QualitySettings.shadowProjection = (ShadowProjection)i;
					break;
				}
			}
		}
		
		public void ShadowCascades()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.shadows.shadowCascades.value;
			for (int i = 0; i < this.shadows.shadowCascadesList.Length; ++i)
			{
				if (value == this.shadows.shadowCascadesList[i])
				{
					// Index 0, 1 or 2 sets 0, 2 or 4 cascades.
					QualitySettings.shadowCascades = i * 2;
					break;
				}
			}
		}
		
		public void ShadowDistance()
		{
			if (!initialized)
			{
				return;
			}
			
			// The distance comes from the label text, so the label must hold a number that
			// Convert.ToSingle can parse.
			QualitySettings.shadowDistance = System.Convert.ToSingle(this.shadows.shadowDistanceLabel.GetComponent<UILabel>().text );
		}
		
		public void BlendWeights()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.other.blendWieghts.value;
			for (int i = 0; i < this.other.blendWieghtsList.Length; ++i)
			{
				if (value == this.other.blendWieghtsList[i])
				{
					// Index 0, 1 or 2 becomes BlendWeights 1, 2 or 4 through 2^i.
					QualitySettings.blendWeights = (BlendWeights)(int)Mathf.Pow(2, i);
				}
			}
		}
		
		public void VSyncCount()
		{
			if (!initialized)
			{
				return;
			}
			
			string value = this.other.VSyncCount.value;
			for (int i = 0; i < this.other.VSyncCountList.Length; ++i)
			{
				if (value == this.other.VSyncCountList[i])
				{
					// The index equals vSyncCount: 0, 1 or 2.
					QualitySettings.vSyncCount = i;
					break;
				}
			}
		}
		
		public void LodBias()
		{
			if (!initialized)
			{
				return;
			}
			
			QualitySettings.lodBias = System.Convert.ToSingle(this.other.LodBiasLabel.GetComponent<UILabel>().text);
		}
		
		public void MaximumLODLevel()
		{
			if (!initialized)
			{
				return;
			}

			QualitySettings.maximumLODLevel = System.Convert.ToInt32(this.other.maximumLODLevel.value);
		}
		
		public void ParticleRaycastBudget()
		{
			if (!initialized)
			{
				return;
			}
			
			// The popup holds the budget itself, from "4" to "4096".
			QualitySettings.particleRaycastBudget = System.Convert.ToInt32(this.other.particleRaycastBudget.value);
		}
		
		public void ActiveColorSpace()
		{
			if (!initialized)
			{
				return;
			}
			
		}
		
		public void DesiredColorSpace()
		{
			if (!initialized)
			{
				return;
			}
			
		}
		
		public void MaxQueuedFrames()
		{
			if (!initialized)
			{
				return;
			}
			
		}

		public void OnEvent(IEvent iEvent)
		{
			// Only an exact QualityUI type passes. Flags are checked in order, so an event with
			// several set performs just the first of toggle, increase and decrease.
			if (typeof(QualityUI) != iEvent.GetType()) return;
			
			QualityUI ev = iEvent as QualityUI;
			
			if (ev.toggle)
			{
				Toggle();
			}
			else if (ev.increase)
			{
				Increase();
			}
			else if (ev.decrease)
			{
				Decrease();
			}
		}
	}
}
