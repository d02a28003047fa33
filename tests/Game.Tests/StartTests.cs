/*
 * Starts the program from launch and waits for the first message box. The web root is either left
 * as it is or pointed at a test data folder. Each test then checks the state that box leaves
 * behind: the licence refusal after the singletons and tables have loaded, the error for a bad
 * BinaryProperty header, or a maintenance notice that can only quit.
 */
using System.IO;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 1 and 2: the start, up to the licence check, which the Android stand-in always refuses.
	public class StartTests : GameTest
	{
		[Fact]
		public void StartCreatesTheSingletonsAndTablesThenStopsAtTheLicenceRefusal()
		{
			StartProgram();

			Assert.True(Until(() => Boxes().Length > 0));

			MessageBox box = Boxes().Single();
			Assert.Contains("You have no License", box.message.text);
			Assert.False(GoogleLicenseChecker.Inst.licensed);
			Assert.NotNull(LoadingCon.Inst);
			Assert.NotNull(RALNEZO.Android.AndroidManager.INST);
			Assert.NotNull(TableLoaderSingle<CharacterPool>.Inst);
			Assert.NotNull(TableLoaderSingle<PacketErrorPool>.Inst);
			// BinaryProperty's settings come from Build/Binary/<BuildVersion>/Android/BinaryProperty.txt.
			Assert.Equal("1.0.0.100", BinaryProperty.buildVersion);
			Assert.Equal(100L, BinaryProperty.bundleRevision);
			Assert.Equal("http://127.0.0.1:8002", BinaryProperty.gameServer);
			Assert.Equal("1", BinaryProperty.assetBundleVersion);
			Assert.Equal(10f, BinaryProperty.responseTimeout);
			Assert.Empty(BinaryProperty.debugVars);

			// Nothing moves the state machine on: the game waits at the refusal.
			Host.Frames(60);
			// After 60 frames the state machine still has no current state.
			Assert.Null(IFSM.current);
			Click(box.noButton);
			Host.Frames(2);
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void ABinaryPropertyWithABadHeaderEndsInItsErrorBox()
		{
			// The web root points at a data folder whose BinaryProperty file has a bad header.
			web.BuildRoot = Path.Combine(Root, "tests", "Game.Tests", "Data", "BadHeader");
			StartProgram();

			Assert.True(Until(() => Boxes().Length > 0));

			Assert.Contains("Invalid binary property format. (02)", Boxes().Single().message.text);
			Host.Frames(30);
			Assert.False(BinaryProperty.isReady);
			// Unlike after the refusal, the loading controller is never created here.
			Assert.True(LoadingCon.Inst == null);
		}

		[Fact]
		public void AMaintenanceNoticeOffersOnlyQuit()
		{
			web.BuildRoot = Path.Combine(Root, "tests", "Game.Tests", "Data", "Notice");
			StartProgram();

			Assert.True(Until(() => Boxes().Length > 0));

			MessageBox box = Boxes().Single();
			Assert.Equal("Under maintenance until 18:00.", box.message.text);
			Assert.Equal("Quit", box.yesLabel.text);
			// Only the yes button remains, labelled Quit; the no button is hidden.
			Assert.False(box.noButton.activeSelf);
			Assert.False(BinaryProperty.isReady);
			Click(box.yesButton);
			Host.Frames(2);
			Assert.True(Host.QuitRequested);
		}
	}
}
