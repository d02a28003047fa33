using System;
using System.IO;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 11-17: the lobby home and its buttons, stamina, another player's profile, the full-screen viewer, the
	// lobby chat, the ranking panel and the server's banners; and the player's nickname on the lobby's screens.
	public class LobbyTests : GameTest
	{
		[Fact]
		public void TheLobbyHomeShowsTheAccountAndEachLobbyButtonOpensItsPanel()
		{
			StartUpToTheRefusal();
			Veteran().messages[0].msgstate = (long)RALNEZO.Message.State.NEW;
			MoveOnAsLauncherWould();
			EnterTheLobby();

			// The character's and the main car's stat bars, with the nickname the login gave.
			AbilityPage character = Page(Define.AbilityPage.LobbyMainCharacter), car = Page(Define.AbilityPage.LobbyMainVehicle);
			Assert.Equal("Veteran", character.character.licence.accountName.text);
			Assert.Equal("3", character.character.licence.level.text);
			Assert.True(((UISlider)character.character.ability.speed).value > 0);
			Assert.Equal("Lv. 2", car.vehicle.vehicleLevel.text);
			Assert.True(((UISlider)car.vehicle.ability.speed).value > 0);
			// The friend's gift is unread: the message button shows its badge.
			BubblePopup badge = Object.FindObjectsOfType<BubblePopup>().Single(b => b.action == Define.LobbyAction.MessageUpdate);
			Assert.True(badge.bubbleNew.enabled);

			MainFrameUIManager header = Object.FindObjectOfType<MainFrameUIManager>();
			ClickLobbyButton(Define.LobbyAction.RankOpen);
			Assert.Equal("05Title_Rank", header.panelNameImage.spriteName);
			Assert.NotNull(LobbyUIRoot.Inst.transform.Find("RankingPanel.prefab"));
			ClickLobbyButton(Define.LobbyAction.ChattingOpen);
			Assert.True(Object.FindObjectOfType<ChattingUIManager>().gameObject.activeSelf);
			ClickLobbyButton(Define.LobbyAction.MessageOpen);
			Assert.True(Object.FindObjectOfType<MessageUIManager>().gameObject.activeSelf);
			Assert.False(badge.bubbleNew.enabled);
			Assert.DoesNotMatch(@"UI Load failed : \[Prefab/(UI/NEW/00|UI/NEW/05Rank|BGM|Vehicle/DecalRenderTex)", Logged());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void WithAsyncLoadPanelsALobbyButtonLoadsItsPanelOnDemand()
		{
			web.BuildRoot = Path.Combine(Root, "tests", "Game.Tests", "Data", "AsyncLoadPanels");
			EnterTheLobbyAsVeteran();
			Assert.True(BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"));
			Assert.Empty(LobbyUIRoot.Inst.GetComponentsInChildren<Transform>(true).Where(t => t.name.StartsWith("RankingPanel")));

			ClickLobbyButton(Define.LobbyAction.RankOpen);

			Assert.True(Until(() => LobbyUIRoot.Inst.GetComponentsInChildren<Transform>(true).Any(t => t.name.StartsWith("RankingPanel"))));
			Assert.DoesNotContain("UI Load failed", Logged().Split('\n').Where(l => l.Contains("RankingPanel")));
			Assert.Empty(Host.Exceptions);
		}

		static AbilityPage Page(Define.AbilityPage page)
		{
			return Object.FindObjectsOfType<AbilityPage>().Single(p => p.page == page);
		}
	}
}
