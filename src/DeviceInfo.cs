/*
 * Collects a snapshot of device, graphics, render-texture, application, screen and sensor
 * information from Unity's SystemInfo, Application and Screen APIs into seven static objects, then
 * logs or uploads them. Cache (or the private constructor) fills every snapshot by calling the
 * seven private collectors. Each collector replaces its static field with a fresh object. Log,
 * Send and SendSimple only read those fields, so Cache must run first or they see null. Send posts
 * each snapshot as a separate tagged request once per process, while SendSimple condenses selected
 * fields into one line and posts it on every call.
 */
using UnityEngine;
using System;
using System.Text;

namespace RALNEZO
{
	// 디바이스 정보 수집하기
	public class DeviceInfo
	{
		/// <summary>
		/// Shared snapshot fields are null until Cache runs and are replaced wholesale, not updated
		/// in place, on each later Cache call, so references taken earlier keep the older values.
		/// </summary>
		public static DeviceInfo.Device device;
		public static DeviceInfo.Graphic graphic;
		public static DeviceInfo.GraphicSupport graphicSupport;
		public static DeviceInfo.SupportedRenderTexture renderTexture;
		public static DeviceInfo.Application application;
		public static DeviceInfo.Screen screen;
		public static DeviceInfo.Etc etc;

		/// <summary>
		/// All state is static, so constructing an instance only refreshes the same shared
		/// snapshots that Cache fills.
		/// </summary>
		private DeviceInfo( ) {
			GetDevice();
			GetDeviceGraphics();
			GetDeviceGraphicsSupport();
			GetSupportRenderTextures();
			GetApplication();
			GetScreen();
			GetDeviceEtc();
		}

		/// <summary>
		/// Set only after all seven requests in Send have been handed to the proxy, and this class
		/// never resets it, so later Send calls return at once even after a fresh Cache.
		/// </summary>
		public static bool wasSentToServer = false;

		/// <summary>
		/// Calling it again re-reads live values such as screen size, orientation and internet
		/// reachability.
		/// </summary>
		public static void Cache()
		{
			GetDevice();
			GetDeviceGraphics();
			GetDeviceGraphicsSupport();
			GetSupportRenderTextures();
			GetApplication();
			GetScreen();
			GetDeviceEtc();
		}

		/// <summary>
		/// Writes a banner followed by the indented JSON of the device, graphic, graphic-support,
		/// screen and etc snapshots.
		/// </summary>
		public static void Log()
		{
			Dev.Log.Normal("======================================================");
			Dev.Log.Normal("=== Device Info  =====================================");
			Dev.Log.Normal("======================================================");
			Dev.Log.Normal(JsonWrapper.Serialize(device, true));
			Dev.Log.Normal(JsonWrapper.Serialize(graphic, true));
			Dev.Log.Normal(JsonWrapper.Serialize(graphicSupport, true));
			Dev.Log.Normal(JsonWrapper.Serialize(screen, true));
			Dev.Log.Normal(JsonWrapper.Serialize(etc, true));
		}

		// 디바이스 정보를 가져와서 서버로 보낸다.
		public static void Send()
		{
			if( wasSentToServer ) return;

			SetDataReq req = null;
			// Each snapshot goes in its own request obtained from SetDataReq.Instance, keyed by a
			// datatag of the form DeviceInfo.<Part>, with the pretty-printed JSON as the value.
			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Device";
			req.datavalue = JsonWrapper.Serialize(device, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Graphic";
			req.datavalue = JsonWrapper.Serialize(graphic, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.GraphicSupport";
			req.datavalue = JsonWrapper.Serialize(graphicSupport, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.RenderTexture";
			req.datavalue = JsonWrapper.Serialize(renderTexture, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Application";
			req.datavalue = JsonWrapper.Serialize(application, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Screen";
			req.datavalue = JsonWrapper.Serialize(screen, true);
			RALNEZO.Network.Proxy.Send(req);

			req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Etc";
			req.datavalue = JsonWrapper.Serialize(etc, true);
			RALNEZO.Network.Proxy.Send(req);

			wasSentToServer = true;
		}

		/// <summary>
		/// Builds one comma-separated line such as "Device:X, OS: Y, CPU:Z Core:8, RAM: 4096, ...,
		/// Screen: 1920x1080, Lang: English". It dereferences device, graphic, screen and
		/// application directly, so Cache must have run. Unlike Send it has no one-shot guard.
		/// </summary>
		public static void SendSimple()
		{
			StringBuilder info = new StringBuilder();
			info.Append("Device:"+device.Model);
			info.Append(", OS: "+device.OS);
			info.Append(", CPU:"+device.processorType+" Core:"+device.processorCount);
			info.Append(", RAM: "+device.RAM);
			info.Append(", GPU: "+graphic.Name);
			info.Append(", Ver: "+graphic.Version);
			info.Append(", VRAM: "+graphic.VRAM);
			info.Append(", Screen: "+screen.width+"x"+screen.height);
			info.Append(", Lang: "+application.Language);
			Dev.Log.Warning(info.ToString());

			SetDataReq req = SetDataReq.Instance();
			req.datatag = "DeviceInfo.Simple";
			req.datavalue = info.ToString();
			RALNEZO.Network.Proxy.Send(req);

			// Right after the line is stored under DeviceInfo.Simple, a GetDataReq for the same
			// tag is sent.
			GetDataReq getReq = GetDataReq.Instance();
			getReq.datatag = "DeviceInfo.Simple";
			RALNEZO.Network.Proxy.Send(getReq);
		}

		/// <summary>
		/// Enum values such as deviceType are stored as their names. RAM is Unity's
		/// systemMemorySize, in megabytes.
		/// </summary>
		private static void GetDevice()
		{
			device = new Device();
			device.Model = SystemInfo.deviceModel;
			device.Name = SystemInfo.deviceName;
			device.Type = SystemInfo.deviceType.ToString();
			device.UniqueID = SystemInfo.deviceUniqueIdentifier;
			device.OS = SystemInfo.operatingSystem;
			device.processorCount = SystemInfo.processorCount;
			device.processorType = SystemInfo.processorType;
			device.RAM = SystemInfo.systemMemorySize;
		}

		private static void GetDeviceGraphics()
		{
			graphic = new Graphic();
			graphic.Vendor = SystemInfo.graphicsDeviceVendor;
			graphic.VendorID = SystemInfo.graphicsDeviceVendorID;
			graphic.Name = SystemInfo.graphicsDeviceName;
			graphic.ID = SystemInfo.graphicsDeviceID;
			graphic.Version = SystemInfo.graphicsDeviceVersion;
			graphic.VRAM = SystemInfo.graphicsMemorySize;
			graphic.Fillrate = SystemInfo.graphicsPixelFillrate;
			// Unity's shader level is scaled by a tenth here, so 30 becomes 3.0 and 45 becomes
			// 4.5.
			graphic.ShaderLevel = (float)SystemInfo.graphicsShaderLevel * 0.1F;
		}

		public class Device
		{
			public string Model;
			public string Name;
			public string Type;
			public string UniqueID;
			public string OS;
			public int processorCount;
			public string processorType;
			public int RAM;
		}

		public class Graphic
		{
			public string Vendor;
			public int VendorID;
			public string Name;
			public int ID;
			public string Version;
			public int VRAM;
			public int Fillrate;
			public float ShaderLevel;
		}

		private static void GetDeviceGraphicsSupport()
		{
			graphicSupport = new GraphicSupport();
			// NPOT keeps the enum name of the non-power-of-two support level rather than a
			// boolean.
			graphicSupport.NPOT = SystemInfo.npotSupport.ToString();
			graphicSupport.RenderTargetCount = SystemInfo.supportedRenderTargetCount;
			graphicSupport.supports3DTextures = SystemInfo.supports3DTextures;
			graphicSupport.ImageEffects = SystemInfo.supportsImageEffects;
			graphicSupport.Instancing = SystemInfo.supportsInstancing;
			graphicSupport.RenderToCubemap = SystemInfo.supportsRenderToCubemap;
			graphicSupport.Shadows = SystemInfo.supportsShadows;
			graphicSupport.Stencil = SystemInfo.supportsStencil;
			graphicSupport.ComputeShaders = SystemInfo.supportsComputeShaders;
			graphicSupport.RenderTextures = SystemInfo.supportsRenderTextures;
		}

		public class GraphicSupport
		{
			public string NPOT;
			public int RenderTargetCount;
			public bool supports3DTextures;
			public bool ImageEffects;
			public bool Instancing;
			public bool RenderToCubemap;
			public bool Shadows;
			public int Stencil;
			public bool ComputeShaders;
			public bool RenderTextures;
		}

		private static void GetSupportRenderTextures()
		{
			renderTexture = new SupportedRenderTexture();
			// Every flag starts false explicitly, so the early return below yields a snapshot
			// reporting no supported format without querying any.
			renderTexture.ARGB32 =false;
			renderTexture.Depth =false;
			renderTexture.ARGBHalf =false;
			renderTexture.RGB565 =false;
			renderTexture.ARGB4444 =false;
			renderTexture.ARGB1555 =false;
			renderTexture.Default =false;
			renderTexture.DefaultHDR =false;
			renderTexture.ARGBFloat =false;
			renderTexture.RGFloat =false;
			renderTexture.RGHalf =false;
			renderTexture.RFloat =false;
			renderTexture.RHalf =false;
			renderTexture.R8 =false;
			renderTexture.ARGBInt =false;
			renderTexture.RGInt =false;
			renderTexture.RInt =false;

			// Per-format queries are skipped entirely when the device reports no render-texture
			// support.
			if( SystemInfo.supportsRenderTextures == false) {
				return;
			}

			renderTexture.ARGB32 = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGB32);
			renderTexture.Depth = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.Depth);
			renderTexture.ARGBHalf = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGBHalf);
			renderTexture.RGB565 = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RGB565);
			renderTexture.ARGB4444 = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGB4444);
			renderTexture.ARGB1555 = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGB1555);
			renderTexture.Default = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.Default);
			renderTexture.DefaultHDR = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.DefaultHDR);
			renderTexture.ARGBFloat = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGBFloat);
			renderTexture.RGFloat = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RGFloat);
			renderTexture.RGHalf = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RGHalf);
			renderTexture.RFloat = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RFloat);
			renderTexture.RHalf = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RHalf);
			renderTexture.R8 = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.R8);
			renderTexture.ARGBInt = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.ARGBInt);
			renderTexture.RGInt = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RGInt);
			renderTexture.RInt = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RInt);
		}

		/// <summary>
		/// There is one flag per RenderTextureFormat queried above, named after the enum member it
		/// reports.
		/// </summary>
		public class SupportedRenderTexture
		{
			public bool ARGB32;
			public bool Depth;
			public bool ARGBHalf;
			public bool RGB565;
			public bool ARGB4444;
			public bool ARGB1555;
			public bool Default;
			public bool DefaultHDR;
			public bool ARGBFloat;
			public bool RGFloat;
			public bool RGHalf;
			public bool RFloat;
			public bool RHalf;
			public bool R8;
			public bool ARGBInt;
			public bool RGInt;
			public bool RInt;
		}

		private static void GetDeviceEtc()
		{
			etc = new Etc();
			etc.Vibration = SystemInfo.supportsVibration;
			etc.Accelerometer = SystemInfo.supportsAccelerometer;
			etc.Gyroscope = SystemInfo.supportsGyroscope;
			etc.LocationService = SystemInfo.supportsLocationService;
		}

		public class Etc
		{
			public bool Vibration;
			public bool Accelerometer;
			public bool Gyroscope;
			public bool LocationService;
		}

		private static void GetApplication()
		{
			// Enum-valued settings (platform, language, loading priority, reachability) are stored
			// by name. Paths are the device-specific locations Unity reports at the moment of the
			// call.
			application = new Application();
			application.platform = UnityEngine.Application.platform.ToString();
			application.unityVersion = UnityEngine.Application.unityVersion;
			application.ProLicense = UnityEngine.Application.HasProLicense();
			application.Language = UnityEngine.Application.systemLanguage.ToString();
			application.dataPath = UnityEngine.Application.dataPath;
			application.persistentPath = UnityEngine.Application.persistentDataPath;
			application.temporaryPath = UnityEngine.Application.temporaryCachePath;
			application.genuine = UnityEngine.Application.genuine;
			application.genuineCheckAvailable = UnityEngine.Application.genuineCheckAvailable;
			application.backgroundLoadingPriority = UnityEngine.Application.backgroundLoadingPriority.ToString();
			// Reachability is captured once per Cache, so the value Send uploads reflects the time
			// Cache ran, not the time of sending.
			application.internetReachability = UnityEngine.Application.internetReachability.ToString();
			application.levelCount = UnityEngine.Application.levelCount;
			application.runInBackground = UnityEngine.Application.runInBackground;
			application.streamedBytes = UnityEngine.Application.streamedBytes;
			application.streamingAssetsPath = UnityEngine.Application.streamingAssetsPath;
			application.targetFrameRate = UnityEngine.Application.targetFrameRate;
		}

		public class Application
		{
			public string platform;
			public string unityVersion;
			public bool ProLicense;
			public string Language;
			public string dataPath;
			public string persistentPath;
			public string temporaryPath;
			public bool genuine;
			public bool genuineCheckAvailable;
			public string backgroundLoadingPriority;
			public string internetReachability;
			public int levelCount;
			public bool runInBackground;
			public int streamedBytes;
			public string streamingAssetsPath;
			public int targetFrameRate;
		}

		private static void GetScreen()
		{
			// Resolution and orientation change with rotation or window resizing, so this records
			// only their values when Cache ran.
			screen = new Screen();
			screen.orientation = UnityEngine.Screen.orientation.ToString();
			screen.dpi = UnityEngine.Screen.dpi;
			screen.width = UnityEngine.Screen.width;
			screen.height = UnityEngine.Screen.height;
			screen.sleepTimeout = UnityEngine.Screen.sleepTimeout;
		}

		public class Screen
		{
			public string orientation;
			public float dpi;
			public int width;
			public int height;
			public int sleepTimeout;
		}
	}
}
