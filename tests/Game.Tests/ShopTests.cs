using System;
using System.IO;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 25-31: the shop's tabs, buying a car, a character, items and slots, the cash shop, the gacha seasons and
	// their prizes, and the draw.
	public class ShopTests : GameTest
	{
		public ShopTests()
		{
			server = new Servers.GameServer(0);
			server.Start();
			// The gacha seasons list the cars of the data tables.
			server.State.LoadCatalog(Path.Combine(Root, "Build"));
		}

		static T Find<T>() where T : Component
		{
			return Object.FindObjectsOfTypeAll(typeof(T)).Cast<T>().Single();
		}

		static GameObject Child(Component c, string path)
		{
			return c.transform.Find(path).gameObject;
		}

		int opened;

		// No exception, and no failed check of a view (ASSERT) since the shop opened.
		void AssertCleanSinceOpen()
		{
			Assert.DoesNotContain("ASSERT", Logged().Substring(opened));
			Assert.Empty(Host.Exceptions);
		}

		// The shop, opened from the lobby's Shop button (the Gacha tab).
		ShopUIManager OpenShop()
		{
			opened = Logged().Length;
			ClickLobbyButton(Define.LobbyAction.ShopOpen);
			ShopUIManager shop = Find<ShopUIManager>();
			Host.Frame();
			// Up to the season's prizes (GachaListRes), the gacha tab's first request.
			Assert.True(Until(() => Prizes("CashGrid").Length > 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			return shop;
		}

		// The prize names on the gacha tab's cash or mito list.
		static string[] Prizes(string grid)
		{
			GameObject list = GameObject.Find(grid);
			return list == null ? new string[0] : list.GetComponentsInChildren<GachaChild>().Select(p => p.uiName.text).ToArray();
		}

		void ClickTab(ShopUIManager shop, string tab)
		{
			Click(Child(shop, "Tabs/" + tab));
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		[Fact]
		public void TheShopOpensOnTheGachaTabAndItsTabsSwitchPanels()
		{
			EnterTheLobbyAsVeteran();
			ShopUIManager shop = OpenShop();

			ShopToggleButtons tabs = Find<ShopToggleButtons>();
			Assert.True(Find<ShopGacha>().gameObject.activeSelf);
			Assert.True(tabs.btnGacha.value);
			Assert.False(Child(tabs.btnGacha, "Flag").activeSelf);
			Assert.False(Find<ShopVehicles>().gameObject.activeSelf);

			ClickTab(shop, "Vehicle");
			Assert.True(Find<ShopVehicles>().gameObject.activeSelf);
			Assert.False(Find<ShopGacha>().gameObject.activeSelf);
			Assert.True(tabs.btnVehicle.value && !tabs.btnGacha.value);
			Assert.True(Child(tabs.btnGacha, "Flag").activeSelf);
			Assert.False(Child(tabs.btnVehicle, "Flag").activeSelf);

			Click(Child(shop, "Close"));
			Assert.True(Until(() => !shop.gameObject.activeSelf));
			Assert.DoesNotContain("UI Load failed : [Prefab/UI/NEW/02Shop", Logged());
			AssertCleanSinceOpen();
		}
	}
}
