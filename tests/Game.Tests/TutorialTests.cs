using System;
using System.Collections.Generic;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using FSM = RALNEZO.FSM;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 67-68: a new account's first-time tutorial, its progress on the server, and the stage story dialogs.
	public class TutorialTests : GameTest
	{
		[Fact]
		public void ANewAccountIsGuidedThroughTheTutorial()
		{
			EnterTheLobbyAsNewAccount();
			// Miki greets the new driver once the attendance book is closed; the player taps through her lines.
			Assert.True(Until(() => NPCDialog.Inst.IsShow));
			Assert.Equal("tut_001", TutorialProcess.Inst.ID);
			Assert.Contains("Hi! I'm Miki.", TapThrough());
			// Then the arrow points at the shop.
			Assert.Equal("tut_002", TutorialProcess.Inst.ID);
			Assert.Equal("Shop", Pointed().name);
			// While it runs, the back key does nothing (no quit box).
			Press(KeyCode.Escape);
			Assert.Empty(Boxes());
			Assert.DoesNotContain("Cannot find NPC texture", Logged());
			Assert.Empty(Host.Exceptions);
		}

		// A returning account on a new device resumes at the step its server data names (it had bought Miki): the
		// first car.
		[Fact]
		public void AReturningAccountResumesWhereItStopped()
		{
			StartUpToTheRefusal();
			Servers.Account a = Veteran();
			a.cars.Clear();
			a.curcar = 0;
			a.data["TutorialID"] = "tut_004";
			a.data["TutorialData"] = "tut_002:ch_miki,;";
			MoveOnAsLauncherWould();
			EnterTheLobby();

			Assert.True(Until(() => TutorialProcess.Inst.ID == "tut_004" && TutorialManager.Inst.IsEnable));
			Assert.Equal("Shop", Pointed().name);
			List<string> bought;
			Assert.True(TutorialProcess.Inst.Get("tut_002", out bought));
			Assert.Equal(new[] { "ch_miki" }, bought);
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.Equal("", PlayerPrefs.GetString("TutorialID"));
			Assert.Empty(Host.Exceptions);
		}

		// Debug.DisableTutorial in the build configuration: a new account's lobby has no tutorial.
		[Fact]
		public void TheBuildConfigurationCanSwitchTheTutorialOff()
		{
			ServeBuildConfiguration(text => text + "\nDebug.DisableTutorial\n");

			EnterTheLobbyAsNewAccount();
			Host.Frames(30);
			Assert.False(TutorialManager.Inst.IsEnable);
			Assert.False(TutorialManager.Inst.gameObject.activeSelf);
			Assert.False(NPCDialog.Inst.IsShow);
			Assert.Equal("tut_001", TutorialProcess.Inst.ID);
			Assert.Empty(Host.Exceptions);
		}

		// A new account (nickname Rookie) from the start into the lobby, the attendance book closed.
		void EnterTheLobbyAsNewAccount()
		{
			StartUpToTheRefusal();
			MoveOnAsLauncherWould();
			// The player types once the Login scene has loaded.
			Assert.True(Until(() => IFSM.current == FSM.UCB.WaitNickname.Inst && !LoadingCon.isBusy, 20));
			LoginManager login = Object.FindObjectOfType<LoginManager>();
			login.inputNickname.value = "Rookie";
			Click(login.transform.Find("OK").gameObject);
			EnterTheLobby();
		}

		// Taps the NPC dialog until its step ends: what it said.
		static string TapThrough()
		{
			string id = TutorialProcess.Inst.ID, said = "";
			while (NPCDialog.Inst.IsShow && TutorialProcess.Inst.ID == id)
			{
				Click(NPCDialog.Inst.gameObject);
				Assert.True(Until(() => !NPCDialog.Inst.IsShow || NPCDialog.Inst.dialog.text.Length > said.Length || TutorialProcess.Inst.ID != id, 5));
				Host.Frames(200);
				said = NPCDialog.Inst.IsShow ? NPCDialog.Inst.dialog.text : said;
			}
			return said;
		}

		// What the tutorial's arrow points at (it sits beside its target, on screen).
		static GameObject Pointed()
		{
			UIArrow arrow = TutorialManager.Inst.Arrow;
			Assert.True(arrow.arrowPoint.gameObject.activeInHierarchy);
			return arrow.transform.parent.gameObject;
		}
	}
}
