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

		[Fact]
		public void EveryPoolHoldsItsTableAndAnswersLookupsByIdAndNumber()
		{
			ReachNicknamePrompt();

			// The pools report a table they cannot find, and a pool left empty, in the log.
			string log = Logged();
			Assert.Contains("LoadingWorker Completed. Table", log);
			Assert.DoesNotContain("table not found", log);
			Assert.DoesNotContain("flyweight list is empty", log);

			// The pools have parsed their tables out of the Table bundle and linked rows across tables.
			NormalStage second;
			Assert.True(TableLoaderSingle<NormalStagePool>.Inst.Get("seoul_normal", out second));
			Assert.NotNull(second.TrackFly);
			Assert.Equal("seoul_easy", second.ReqStageFly.ID);
			Assert.Equal("admin", NickFilterPool.INST.GetBadword("theadmin1"));
			Assert.NotNull(Localize.POOL.Get("not_enough_mito"));

			Character miki = Character.POOL.Get("ch_miki");
			Character same;
			Assert.True(Character.POOL.Get(miki.IDNum, out same));
			Assert.Same(miki, same);
			Assert.True(miki.Firstfree);
			PacketError error;
			Assert.True(PacketError.POOL.Get(-12, out error));
			// A missing id is reported and answered with nothing, not thrown; an unknown error code falls back to -1.
			Assert.Null(Character.POOL.Get("no_such_character"));
			Assert.True(PacketError.POOL.Get(12345, out error));
			Assert.Equal(-1, error.IDNum);
		}
	}
}
