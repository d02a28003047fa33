using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Bag = RALNEZO.Content.Instance.Bag;
using Flyweight = RALNEZO.Content.Flyweight;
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

		// What a bag holds (the bags enumerate, they are no IEnumerable).
		static List<T> Owned<T>(IEnumerator<T> bag)
		{
			var all = new List<T>();
			while (bag.MoveNext())
				all.Add(bag.Current);
			return all;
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

		// The shop's confirmation popup (PopUpPanel), once it is open with the style of its content.
		static DCPopup Popup()
		{
			Assert.True(Until(DCPopup.IsLocked));
			return DCPopup.Inst;
		}

		static void Confirm(DCPopup popup)
		{
			Click(popup.yesButton);
			Assert.True(Until(() => DCPopup.Inst == null && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		void ClickTab(ShopUIManager shop, string tab)
		{
			Click(Child(shop, "Tabs/" + tab));
			Host.Frame();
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

		[Fact]
		public void APlayerBuysACarWithMito()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			veteran.gold = 5000;
			MoveOnAsLauncherWould();
			EnterTheLobby();
			ShopUIManager shop = OpenShop();
			ClickTab(shop, "Vehicle");
			ShopVehicles vehicles = Find<ShopVehicles>();
			// The first car of "All" is the Pony Hatch; the next is the Metro Sedan, 1,500 mito.
			Click(vehicles.rightButton);
			Assert.Equal("1,500", vehicles.mitoPrice.price.text);

			Click(vehicles.purchase);
			DCPopup popup = Popup();
			PopupVehicle style = popup.GetComponentInChildren<PopupVehicle>();
			Assert.Equal("Metro Sedan", style.nameLabel.text);
			Assert.Equal("1,500", style.mitoPrice.price.text);
			Confirm(popup);

			Assert.Equal(new[] { "car_hatch01", "car_sedan01" }, Owned(Bag.Vehicle.Inst.GetEnumerator()).Select(v => v.stock.flyweight.ID).OrderBy(id => id));
			Assert.Equal(3500, MyAccount.Inst.stock.mito);
			Assert.Equal(3500, veteran.gold);
			Assert.Equal(new[] { "car_hatch01", "car_sedan01" }, veteran.cars.Select(c => c.id));
			AssertCleanSinceOpen();
		}

		[Fact]
		public void TheFirstFreeCarIsFreeOnlyForAnEmptyGarageAndTooLittleMitoLeadsToTheCashTab()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			veteran.cars.Clear();
			veteran.curcar = 0;
			MoveOnAsLauncherWould();
			EnterTheLobby();
			ShopUIManager shop = OpenShop();
			ClickTab(shop, "Vehicle");
			ShopVehicles vehicles = Find<ShopVehicles>();

			// The Pony Hatch, first free: no price in the popup, and the mito stays.
			Click(vehicles.purchase);
			DCPopup popup = Popup();
			Assert.False(popup.GetComponentInChildren<PopupVehicle>().mitoPrice.IsActive);
			Confirm(popup);
			Assert.Equal("car_hatch01", veteran.cars.Single().id);
			Assert.Equal(1234, MyAccount.Inst.stock.mito);
			Assert.Equal(1234, veteran.gold);

			// The Arrow GT costs 3,000: the box offers the shop, whose cash tab sells mito.
			Click(vehicles.rightButton);
			Click(vehicles.rightButton);
			Click(vehicles.purchase);
			MessageBox box = Boxes().Single();
			Assert.Equal(Flyweight.Localize.POOL.Create("not_enough_mito").ToString(), box.message.text);
			Click(box.yesButton);
			Assert.True(Until(() => Find<ShopCash>().gameObject.activeSelf && Boxes().Length == 0));
			Assert.True(Find<ShopToggleButtons>().btnCash.value);
			Assert.False(vehicles.gameObject.activeSelf);
			Assert.Single(veteran.cars);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void APlayerBuysACharacterWithCashOnce()
		{
			Servers.Account veteran = EnterTheLobbyAsVeteran();
			ShopUIManager shop = OpenShop();
			ClickTab(shop, "Character");
			ShopCharacters characters = Find<ShopCharacters>();
			// The player brings Jina (30 cash) to the centre.
			GameObject jina = characters.grid.GetComponentsInChildren<ShopCharWdiget>().Single(w => w.Flyweight.ID == "ch_jina").gameObject;
			Click(jina);
			Assert.Equal("30", characters.cashPrice.price.text);

			Click(characters.purchase);
			DCPopup popup = Popup();
			Assert.Equal("30", popup.GetComponentInChildren<PopupCharacter>().cashPrice.price.text);
			Confirm(popup);

			Assert.NotNull(Bag.Character.Inst.Get("ch_jina"));
			Assert.Equal(26, MyAccount.Inst.stock.cash);
			Assert.Equal(26, veteran.diamond);
			Assert.Equal(new[] { "ch_miki", "ch_jina" }, veteran.characters.Select(c => c.id));

			// Once owned, she is not sold again: she is offered as the main character.
			Click(characters.purchase);
			Assert.Equal(Flyweight.Localize.POOL.Create("are_you_sure_you_want_to_choose").ToString(), Boxes().Single().message.text);
			Assert.Null(DCPopup.Inst);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void APlayerBuysAPartAndMoreGarageSlots()
		{
			Servers.Account veteran = EnterTheLobbyAsVeteran();
			ShopUIManager shop = OpenShop();
			ClickTab(shop, "Item");
			ShopItemList list = Find<ShopItemList>();

			// A small engine tune, 500 mito: it joins the player's items.
			Click(list.grid.transform.Find("item_parts_speed_small").gameObject);
			Assert.StartsWith("A small engine tune", list.info.text);
			Click(list.buyButton);
			DCPopup popup = Popup();
			Assert.Equal("500", popup.GetComponentInChildren<PopupItem>().mitoPrice.price.text);
			Confirm(popup);
			Assert.Equal(734, MyAccount.Inst.stock.mito);
			Assert.Equal(734, veteran.gold);
			Assert.Contains(Owned(Bag.Item.Inst.GetEnumerator()), i => i.stock.flyweight.ID == "item_parts_speed_small");
			Assert.Contains(veteran.items, i => i.id == "item_parts_speed_small");
			Assert.Contains(Find<PlayerItemList>().grid.GetComponentsInChildren<ItemWidget>(), w => w.IContent is Item i && i.stock.flyweight.ID == "item_parts_speed_small");

			// Five more garage slots, 5 cash: the garage grows and a box says so.
			int garage = Bag.Vehicle.Inst.Capacity;
			Click(list.grid.transform.Find("I_expand_garage").gameObject);
			Click(list.buyButton);
			Confirm(Popup());
			Assert.Equal(garage + 5, Bag.Vehicle.Inst.Capacity);
			Assert.Equal(51, MyAccount.Inst.stock.cash);
			Assert.Equal(51, veteran.diamond);
			Assert.Equal(5, veteran.garage_size_add_cash);
			Assert.Contains("garage", Boxes().Single().message.text);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void TheCashTabAddsCoinsOnConfirmation()
		{
			Servers.Account veteran = EnterTheLobbyAsVeteran();
			ShopUIManager shop = OpenShop();
			ClickTab(shop, "Cash");
			BuyCashButton coins = Find<ShopCash>().GetComponentsInChildren<BuyCashButton>().Single(b => !b.isMito);
			Assert.Equal("100 Coin", coins.lbAmount.text);

			Click(coins.gameObject);
			MessageBox box = Boxes().Single();
			Assert.Equal(Flyweight.Localize.POOL.Create("sure_you_want_to_cash").ToString(), box.message.text);
			Click(box.yesButton);
			// GeneralCmdReq "/addcash 100", then the account's info again.
			Assert.True(Until(() => MyAccount.Inst.stock.cash == 156 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal(156, veteran.diamond);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void TheGachaTabListsTheSeasonsPrizesShowsOneAndTurnsToTheNextSeason()
		{
			StartUpToTheRefusal();
			Veteran();
			// The current season ends six seconds from now; the next lasts an hour and three seconds.
			server.State.GachaSeasonLength = (3600 + 3) * 1000;
			server.State.GachaSeasonStart = Servers.GameState.NowMs() - server.State.GachaSeasonLength + 6000;
			MoveOnAsLauncherWould();
			EnterTheLobby();
			OpenShop();
			Assert.Equal(new[] { "Pony Hatch", "Metro Sedan", "Arrow GT", "Trail RV" }, Prizes("CashGrid"));
			Assert.Equal(Prizes("CashGrid"), Prizes("MitoGrid"));

			// The player taps the second cash prize: its frame lights and the car's info opens.
			GachaInfoButton prize = GameObject.Find("CashGrid").GetComponentsInChildren<GachaInfoButton>()[1];
			Click(prize.gameObject);
			GachaInfo info = Find<GachaInfo>();
			Assert.True(prize.selectFrame.enabled);
			Assert.True(info.carInfo.activeInHierarchy);
			Assert.False(info.itemInfo.activeInHierarchy);
			AbilityVehicle stats = info.carInfo.GetComponentInChildren<AbilityPage>().vehicle;
			Assert.Equal("Metro Sedan", stats.vehicleName.text);
			Assert.Equal("Lv. 1", stats.vehicleLevel.text);
			Click(info.carInfo.transform.parent.Find("Close").gameObject);
			Assert.False(info.carInfo.activeInHierarchy);

			// The countdown runs out; the next season, asked for in its last quarter hour, takes its place.
			UILabel countdown = Find<GachaSeasonListRenewal>().refreshTimeUI;
			Assert.Matches("^00:0[0-6]$", countdown.text);
			Assert.True(Until(() => Prizes("CashGrid")[0] == "Metro Sedan", 15));
			Assert.Equal(new[] { "Metro Sedan", "Arrow GT", "Trail RV", "Pony Hatch" }, Prizes("CashGrid"));

			// Its countdown counts the hour, and the season stays on past the three seconds over it.
			Host.Frame();
			Assert.Matches("^60:0[0-3]$", countdown.text);
			Assert.True(Until(() => countdown.text == "59:59"));
			Assert.Equal("Metro Sedan", Prizes("CashGrid")[0]);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void ATenDrawBringsTenCarsShownOneByOne()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			veteran.garage_size_add_cash = 10;
			MoveOnAsLauncherWould();
			EnterTheLobby();
			OpenShop();
			GameObject guard = Find<GachaCash10Button>().buttonGuard;

			Click(Find<GachaCash10Button>().gameObject);
			GachaPopupChild popup = Find<GachaPopupChild>();
			Assert.True(Until(() => popup.okButton.activeInHierarchy, 20));
			Assert.Equal(10, popup.tenGrid.GetComponentsInChildren<GachaChild>().Length);
			Assert.All(popup.tenGrid.GetComponentsInChildren<GachaChild>(), c => Assert.NotEqual("", c.uiName.text));
			Assert.False(guard.activeSelf);
			Assert.Equal(11, Bag.Vehicle.Inst.Count);
			Assert.Equal(6, MyAccount.Inst.stock.cash);
			Assert.Equal(6, veteran.diamond);
			Assert.Equal(11, veteran.cars.Count);

			Click(popup.okButton);
			Assert.False(popup.gameObject.activeSelf);
			AssertCleanSinceOpen();
		}

		[Fact]
		public void TheMitoDrawIsOncePerDayAndAFullGarageCancelsADraw()
		{
			Servers.Account veteran = EnterTheLobbyAsVeteran();
			OpenShop();
			GachaPopupChild popup = Find<GachaPopupChild>();

			// The day's mito draw: one car, shown alone.
			Click(Find<GachaMitoButton>().gameObject);
			Assert.True(Until(() => popup.popupOnceRoot.gameObject.activeInHierarchy));
			Assert.Equal(Flyweight.Vehicle.POOL.Get(veteran.cars[1].id).Name, popup.oneName.text);
			Assert.Equal(2, Bag.Vehicle.Inst.Count);
			Assert.Equal(1224, MyAccount.Inst.stock.mito);
			Assert.Equal(1224, veteran.gold);
			Click(popup.popupOnceRoot.Find("OK").gameObject);

			// A second one the same day: nothing, and the time to the next draw.
			Click(Find<GachaMitoButton>().gameObject);
			Assert.True(popup.failedRoot.gameObject.activeInHierarchy);
			Assert.Matches(@"^You get Nothing\.\.\. Count Down \d\d:\d\d$", popup.failedText.text);
			Click(popup.failedRoot.Find("OK").gameObject);
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal(2, veteran.cars.Count);

			// The server's garage is full (cars the client has not heard of): the cash draw is refused (-465).
			while (veteran.cars.Count < 10)
				veteran.cars.Add(new Servers.CarRec { gid = server.State.NewGid(), id = "car_rv01" });
			Click(Find<GachaCashButton>().gameObject);
			Assert.True(Until(() => Boxes().Length > 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal("Not enough garage space : -465", Boxes().Single().message.text);
			Assert.False(Find<GachaCashButton>().buttonGuard.activeSelf);
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(2, Bag.Vehicle.Inst.Count);
			Assert.Equal(56, MyAccount.Inst.stock.cash);
			AssertCleanSinceOpen();
		}
	}
}
