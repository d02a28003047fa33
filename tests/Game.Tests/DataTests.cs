using System.Linq;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using UnityEngine;
using Xunit;
using FSM = RALNEZO.FSM;

namespace Game.Tests
{
	// Job 3: the asset bundles downloaded behind the licence check, and the data tables they carry.
	public class DataTests : GameTest
	{
		[Fact]
		public void TheBundlesDownloadAfterTheDownloadButtonThenTheGameGoesOnline()
		{
			StartProgram();
			Assert.True(Until(() => Boxes().Length > 0));
			IFSM.ChangeTo(FSM.LoadABScene.Inst);

			UIAssetBundleProgress screen = null;
			Assert.True(Until(() => (screen = (UIAssetBundleProgress)Object.FindObjectsOfTypeAll(typeof(UIAssetBundleProgress)).FirstOrDefault()) != null
				&& screen.btnDownload.activeInHierarchy));
			Assert.Contains("Game data will be downloaded", screen.lbMessage.text);
			Assert.False(ABManager.INST.isAllLoaded);
			Click(screen.btnDownload);

			Assert.True(Until(() => IFSM.current is FSM.UCB.ConnectToServer || IFSM.current is FSM.Disconnected));
			Assert.True(ABManager.INST.isAllLoaded);
		}
	}
}
