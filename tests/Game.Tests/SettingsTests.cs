using System.Linq;
using com.unalis.gameportal.unitysdk;
using RALNEZO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Quality, sound, support links, debug flags, developer tools, analytics and the device report (jobs 69-71, 74-77).
	public class SettingsTests : GameTest
	{
		// Job 76: GamePortal launched once BinaryProperty is ready; the register and sign-in replies tracked with the account.
		[Fact]
		public void AnalyticsLaunchesOnceAndTracksRegisterAndSignIn()
		{
			int before = GPAndroid.Calls.Count;
			EnterTheLobbyAsVeteran();
			Assert.Equal(new[] { "launchApp CRIEN production message" }, GPAndroid.Calls.Skip(before).Where(c => c.StartsWith("launchApp")));

			// The legacy register and login replies (nothing on the UCB path sends their requests), through Proxy.
			before = GPAndroid.Calls.Count;
			Receive(@"{""type"":102,""errorcode"":0,""context"":-1,""userid"":""u-77""}");
			Receive(@"{""type"":112,""errorcode"":0,""context"":-1,""nickname"":""Veteran""}");
			Assert.Equal(new[] { "trackEvent registration user_channel=googleplay user_uuid=u-77", "trackEvent signin user_channel=googleplay user_uuid=u-77" },
				GPAndroid.Calls.Skip(before));
			Assert.Empty(Host.Exceptions);
		}

		// Job 77: the start-up summary in the account's data; the seven sections sent once.
		[Fact]
		public void TheDeviceReportReachesTheAccountsDataAndTheSectionsGoOnce()
		{
			Servers.Account a = EnterTheLobbyAsVeteran();
			Assert.Equal("Device:Desktop Stand-in, OS: " + SystemInfo.operatingSystem + ", CPU:" + SystemInfo.processorType + " Core:" + SystemInfo.processorCount
				+ ", RAM: 8192, GPU: Null Device, Ver: " + SystemInfo.graphicsDeviceVersion + ", VRAM: 512, Screen: " + Screen.width + "x" + Screen.height
				+ ", Lang: " + Application.systemLanguage, a.data["DeviceInfo.Simple"]);

			// DeviceInfo.Send has no caller in the tree: run from its own entry, twice.
			DeviceInfo.Send();
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty && a.data.Count(d => d.Key.StartsWith("DeviceInfo.")) == 8));
			Assert.Equal(new[] { "Application", "Device", "Etc", "Graphic", "GraphicSupport", "RenderTexture", "Screen", "Simple" },
				a.data.Keys.Where(k => k.StartsWith("DeviceInfo.")).Select(k => k.Substring(11)).OrderBy(k => k));
			Assert.Contains("\"Model\": \"Desktop Stand-in\"", a.data["DeviceInfo.Device"]);
			a.data.Remove("DeviceInfo.Device");
			DeviceInfo.Send();
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.False(a.data.ContainsKey("DeviceInfo.Device"));
			Assert.Empty(Host.Exceptions);
		}
	}
}
