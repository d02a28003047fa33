/*
 * Each test makes a veteran account on the in-process game server, gives it a second car and
 * whatever its callback adds, brings the client into the lobby and opens the garage. It then
 * drives the screens with clicks, drags and message-box answers. Each check reads two sides: the
 * server's account record, which shows what the client's requests changed, and the client's bags,
 * labels and 3D view. EnterTheGarage must run first, because the helpers and assertions read the
 * account and car gids it stores. Most tests end by checking that the engine raised no exceptions.
 */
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
	// Jobs 18-24 and 32: the garage's cars, boarding, selling, parts, the main character, decorations and synthesis.
	public class GarageTests : GameTest
	{
		/// <summary>
		/// The server's record of the player, set by EnterTheGarage; xUnit builds a new instance
		/// for each test, so it never carries over between tests.
		/// </summary>
		Servers.Account account;
		/// <summary>
		/// hatch is the veteran's first car, which is also its current car; sport is the gid of the
		/// extra Arrow GT added beside it.
		/// </summary>
		long hatch, sport;

		// The veteran (a Pony Hatch Lv.2, driven) with an Arrow GT Lv.1 beside it, in the lobby, its garage open.
		void EnterTheGarage(Action<Servers.Account> more = null)
		{
			// This creates the game server, and it must come before Veteran, which builds the
			// account in server.State.
			StartUpToTheRefusal();
			server.State.LoadCatalog(Path.Combine(Root, "Build"));
			account = Veteran();
			hatch = account.curcar;
			// A gid from the server's own counter, so it cannot collide with the gids Veteran
			// already took for its car, item and message.
			sport = server.State.NewGid();
			account.cars.Add(new Servers.CarRec { gid = sport, id = "car_sport01", level = 1 });
			// The callback runs after both cars exist and before the client goes online, so the
			// cars and items it adds are already on the account when the client logs in.
			more?.Invoke(account);
			MoveOnAsLauncherWould();
			EnterTheLobby();
			ClickLobbyButton(Define.LobbyAction.GarageOpen);
			// This waits for a row per owned car and for the loaded model, allowing 20 s because
			// the garage and its car model load over several frames.
			Assert.True(Until(() => Rows().Length == account.cars.Count && Viewed() != null, 20));
		}

		// The car list's rows on screen.
		static SynthVehicleKey[] Rows()
		{
			// Keys that hold no car are left out, so the length matches the number of owned cars.
			return GarageVehicleList.Inst.grid.GetComponentsInChildren<SynthVehicleKey>().Where(k => k.vehicleInst != null).ToArray();
		}

		static SynthVehicleKey Row(long gid)
		{
			// Single fails the test if no row shows the gid or if two rows do, so a duplicated row
			// is caught here.
			return Rows().Single(k => k.vehicleInst.stock.GID == gid);
		}

		// The car the 3D garage shows, once its model has loaded.
		static RALNEZO.Content.Instance.Vehicle Viewed()
		{
			// More than one child under ViewCar is taken to mean the model is attached; until then
			// the result is null, so Until keeps waiting.
			return ViewCar.Inst != null && ViewCar.Inst.transform.childCount > 1 ? ViewCar.Inst.viewingInst : null;
		}

		/// <summary>
		/// Exactly one ability page of the given kind must be on screen, or Single fails.
		/// </summary>
		static AbilityVehicle Stats(Define.AbilityPage page = Define.AbilityPage.GarageVehicle)
		{
			return Object.FindObjectsOfType<AbilityPage>().Single(p => p.page == page).vehicle;
		}

		// The main car's stats on the lobby's main panel.
		static AbilityVehicle LobbyStats()
		{
			return Stats(Define.AbilityPage.LobbyMainVehicle);
		}

		// The sale popup, once it waits for the player's choice, showing its style T.
		static T Popup<T>() where T : DCPopupStyle
		{
			// The popup is locked once it waits for the player's answer; only then is its style
			// component looked up.
			Assert.True(Until(() => DCPopup.IsLocked()));
			return DCPopup.Inst.GetComponentInChildren<T>();
		}

		// The message box on screen answered with its yes (OK) button, and the request it sends answered.
		static void Confirm()
		{
			// Exactly one box must be open; a stray second box fails here rather than being
			// answered by mistake.
			Assert.True(Until(() => Boxes().Length == 1));
			Click(Boxes()[0].yesButton);
			// The wait includes an empty network queue, so the server has applied the request
			// before the caller checks the account.
			Assert.True(Until(() => Boxes().Length == 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
		}

		[Fact]
		public void TheGarageListsTheOwnedCarsAndShowsTheDrivenOneThenThePickedOne()
		{
			EnterTheGarage();

			// Two owned cars out of the list's capacity of 10.
			Assert.Equal("(2 / 10)", GarageVehicleList.Inst.countLabel.text);
			Assert.Equal("Pony Hatch", Row(hatch).nameLabel.text);
			Assert.Equal("Lv.1", Row(sport).levelLabel.text);
			Assert.Equal(hatch, Viewed().stock.GID);
			Assert.Equal("Pony Hatch", Stats().vehicleName.text);
			Assert.Equal("Lv. 2", Stats().vehicleLevel.text);
			Assert.True(Stats().drivingOn.gameObject.activeSelf);

			Click(Row(sport).gameObject);
			Assert.True(Until(() => Viewed() != null && Viewed().stock.GID == sport));
			Assert.Equal("Arrow GT", Stats().vehicleName.text);
			Assert.Equal("Lv. 1", Stats().vehicleLevel.text);
			Assert.False(Stats().drivingOn.gameObject.activeSelf);
			// The speed slider is expected at 15 divided by the maximum speedAbstract, to three
			// decimal places.
			Assert.Equal(15f / Status.MaxVehicleAndItemStatus().speedAbstract, Stats().ability.speed.GetComponent<UISlider>().value, 3);
			Assert.True(Row(sport).selectMark.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BoardingThePickedCarMakesItTheMainCar()
		{
			EnterTheGarage();
			Click(Row(sport).gameObject);
			ClickGarageButton(Define.GarageAction.EquipVehicle);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Drive this vehicle?", Boxes()[0].message.text);
			Confirm();

			// account.curcar is the server's side and MyAccount's vehicle is the client's; both
			// must name the Arrow GT.
			Assert.Equal(sport, account.curcar);
			Assert.Equal(sport, MyAccount.Inst.vehicle.stock.GID);
			Assert.Equal("Arrow GT", LobbyStats().vehicleName.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void SellingACarPaysItsResaleAndTheDrivenCarIsRefused()
		{
			EnterTheGarage();
			// The driven car: the popup, then the refusal.
			ClickGarageButton(Define.GarageAction.SellVehicle);
			Assert.Equal("Pony Hatch", Popup<PopupVehicle>().nameLabel.text);
			Click(DCPopup.Inst.yesButton);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("You are now driving the Pony Hatch.", Boxes()[0].message.text);
			Confirm();
			// The refused sale leaves both cars on the server.
			Assert.Equal(2, account.cars.Count);

			Click(Row(sport).gameObject);
			ClickGarageButton(Define.GarageAction.SellVehicle);
			// The popup's resale price is 200, which the assertions below add to the starting
			// 1234.
			Assert.Equal("200", Popup<PopupVehicle>().mitoPrice.price.text);
			Click(DCPopup.Inst.yesButton);
			Assert.True(Until(() => account.cars.Count == 1 && Rows().Length == 1 && Zenbeto.Network.Manager.INST.isQueueEmpty));

			Assert.Null(Bag.Vehicle.Inst.Get(sport));
			// The server's gold and the client's mito must both reach 1234 + 200 = 1434.
			Assert.Equal(1234 + 200, account.gold);
			Assert.Equal(1234 + 200, MyAccount.Inst.stock.mito);
			// Once the sold car is gone, the 3D view falls back to the driven hatch.
			Assert.True(Until(() => Viewed() != null && Viewed().stock.GID == hatch));
			Assert.Empty(Host.Exceptions);
		}

		// The shop's Characters tab: an owned character who is not the main one, centred, is chosen by Purchase.
		[Fact]
		public void ChoosingAnOwnedCharacterInTheShopMakesHerTheMainOne()
		{
			// Jina is owned but is not the current character, so Purchase asks to choose her
			// rather than to buy her.
			EnterTheGarage(a => a.characters.Add(new Servers.CharacterRec { id = "ch_jina", level = 4, exp = 70 }));
			OpenShopTab("Character");
			ShopCharacters characters = Object.FindObjectOfType<ShopCharacters>();
			Click(characters.grid.GetComponentsInChildren<ShopCharWdiget>().Single(w => w.Flyweight.ID == "ch_jina").gameObject);
			Click(characters.purchase);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Choose this one?", Boxes()[0].message.text);
			Confirm();

			Assert.Equal("ch_jina", account.curcharacter);
			Assert.Equal("ch_jina", MyAccount.Inst.character.stock.ID);
			Assert.Equal(4, MyAccount.Inst.character.stock.level);
			// The main one is not chosen again.
			Click(characters.purchase);
			Assert.Equal("You already have this character.", Boxes().Single().message.text);
			Confirm();
			// The lobby shows her.
			Click(Object.FindObjectOfType<ShopUIManager>().transform.Find("Close").gameObject);
			Assert.Equal("Jina", Object.FindObjectsOfType<AbilityPage>().Single(p => p.page == Define.AbilityPage.LobbyMainCharacter).character.characterName.text);
			Assert.Empty(Host.Exceptions);
		}

		// A press on the widget, a drag and the release over the surface, as NGUI delivers them.
		static void Drag(GameObject widget, GameObject onto)
		{
			// The touch names the target as its current object, so the release counts as a drop
			// there; it is cleared afterwards so later clicks do not see a stale touch.
			UICamera.currentTouch = new UICamera.MouseOrTouch { current = onto, delta = Vector2.one };
			widget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			widget.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
			widget.SendMessage("OnDrag", Vector2.one, SendMessageOptions.DontRequireReceiver);
			widget.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			widget.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			UICamera.currentTouch = null;
		}

		static GaragePartsSlot Slot(GaragePartsSlot.EquipSlot slot)
		{
			return Object.FindObjectsOfType<GaragePartsSlot>().Single(s => s.slot == slot);
		}

		// The parts inventory's widget that holds the part.
		static GameObject InInventory(long gid)
		{
			// Widgets whose content is not an Item are skipped by the type check, and Single fails
			// unless exactly one widget holds the gid.
			return Object.FindObjectsOfType<GaragePartsWidget>().Select(w => w.draggableWidget)
				.Single(d => d.IContent is RALNEZO.Content.Instance.Item && ((RALNEZO.Content.Instance.Item)d.IContent).stock.GID == gid).gameObject;
		}

		[Fact]
		public void PartsDraggedOntoTheirSlotsAreFittedWithTheirSetEffectAndDraggedBackAreRemoved()
		{
			string[] kinds = { "speed", "accel", "crash", "boost" };
			// The array is filled inside the callback, which runs during EnterTheGarage, so every
			// gid is set before the loop below reads it.
			long[] parts = new long[4];
			EnterTheGarage(a =>
			{
				for (int i = 0; i < 4; i++)
					a.items.Add(new Servers.ItemRec { gid = parts[i] = server.State.NewGid(), id = "item_parts_" + kinds[i] + "_small" });
			});
			GaragePartsPage page = Object.FindObjectOfType<GaragePartsPage>();
			Assert.Equal("Set Effect - None", page.firstRowSetAbility.text);

			// A tap on a slot opens the parts inventory.
			Click(Slot(GaragePartsSlot.EquipSlot.Speed1).gameObject);
			GaragePartsInven inventory = Object.FindObjectOfType<GaragePartsInven>();
			Assert.True(inventory.gameObject.activeSelf);
			Assert.Equal("( 4 )", inventory.partsCount.text);

			// Speed1, Accel1, Crash1, Boost1 are car slots 0 to 3.
			for (int i = 0; i < 4; i++)
			{
				// The cast works only because the four slots are numbered 0 to 3 in this order.
				Drag(InInventory(parts[i]), Slot((GaragePartsSlot.EquipSlot)i).gameObject);
				// Until runs to completion inside each pass, so the i it reads is still that
				// pass's index.
				Assert.True(Until(() => account.Item(parts[i]).cargid == hatch && Zenbeto.Network.Manager.INST.isQueueEmpty));
				Assert.Equal(i, account.Item(parts[i]).carslot);
			}
			Assert.Equal("Speed + 5", Slot(GaragePartsSlot.EquipSlot.Speed1).descLabel.text);
			Assert.Equal("Boost + 5", Slot(GaragePartsSlot.EquipSlot.Boost1).descLabel.text);
			// The set effect appears only once all four kinds are fitted; removing one below turns
			// it back to None.
			Assert.Equal("All stats +2", page.firstRowSetAbility.text);
			Assert.Equal("( 0 )", inventory.partsCount.text);
			Assert.Equal(4, MyAccount.Inst.vehicle.PhysicalPartsCount());

			// Back to the inventory: the part comes off (cargid 0, carslot 0).
			Drag(Slot(GaragePartsSlot.EquipSlot.Speed1).draggableWidget.gameObject, inventory.gameObject);
			// Dropping the slot's widget on the inventory sends the removal request, and the
			// server then clears the part's car.
			Assert.True(Until(() => account.Item(parts[0]).cargid == 0 && Zenbeto.Network.Manager.INST.isQueueEmpty));
			Assert.Equal("", Slot(GaragePartsSlot.EquipSlot.Speed1).descLabel.text);
			Assert.Equal("Set Effect - None", page.firstRowSetAbility.text);
			Assert.Equal("( 1 )", inventory.partsCount.text);
			Assert.Equal(3, MyAccount.Inst.vehicle.PhysicalPartsCount());
			Assert.Empty(Host.Exceptions);
		}

		// The synthesis panel, with the base car and the material picked from the car list in that order.
		static CarSynthesis OpenSynthesisWith(long baseCar, long material)
		{
			ClickGarageButton(Define.GarageAction.OpenSynthesis);
			CarSynthesis synthesis = Object.FindObjectOfType<CarSynthesis>();
			Assert.True(synthesis.gameObject.activeSelf);
			// The order of the clicks matters: the first picked row becomes the base car and the
			// second becomes the material.
			Click(Row(baseCar).gameObject);
			Click(Row(material).gameObject);
			Assert.Equal(baseCar, SynthBasicVehicle.Inst.target.stock.GID);
			Assert.Equal(material, SynthMaterialVehicle.Inst.target.stock.GID);
			return synthesis;
		}

		[Fact]
		public void SynthesisTakesTheMaterialCarAndTheFeeAndRaisesTheBaseCarsLevel()
		{
			long sedan = 0;
			EnterTheGarage(a => a.cars.Add(new Servers.CarRec { gid = sedan = server.State.NewGid(), id = "car_sedan01", level = 1 }));
			CarSynthesis synthesis = OpenSynthesisWith(sport, sedan);
			// The synthesis fee is 500, which is later taken from 1234, leaving 734.
			Assert.Equal("500", SynthBasicVehicle.Inst.price.text);

			Click(synthesis.transform.Find("Start").gameObject);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("Synthesize these vehicles?", Boxes()[0].message.text);
			Click(Boxes()[0].yesButton);
			// The processing board waits 3 s before the request.
			Assert.True(Until(() => synthesis.processingBoard.gameObject.activeSelf, 1));
			Assert.Equal(1, account.Car(sport).level);
			// The material's row leaves the list, leaving two rows: the hatch and the raised Arrow
			// GT.
			Assert.True(Until(() => account.Car(sedan) == null && Rows().Length == 2 && Zenbeto.Network.Manager.INST.isQueueEmpty));

			Assert.Equal(2, account.Car(sport).level);
			Assert.Equal(2, Bag.Vehicle.Inst.Get(sport).stock.level);
			Assert.Null(Bag.Vehicle.Inst.Get(sedan));
			Assert.Equal(1234 - 500, account.gold);
			Assert.Equal(1234 - 500, MyAccount.Inst.stock.mito);
			Assert.Equal("Lv.2", Row(sport).levelLabel.text);
			Assert.True(synthesis.levelUpBoard.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void SynthesisRefusesTheDrivenCarAsMaterial()
		{
			EnterTheGarage();
			// The driven hatch is picked as material, which Start refuses before any request is
			// sent.
			CarSynthesis synthesis = OpenSynthesisWith(sport, hatch);
			Click(synthesis.transform.Find("Start").gameObject);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("You are driving this vehicle.", Boxes()[0].message.text);
			Confirm();

			Assert.False(synthesis.processingBoard.gameObject.activeSelf);
			Assert.Equal(2, account.cars.Count);
			Assert.Equal(1, account.Car(sport).level);
			// The refusal leaves the gold, the level and both cars untouched.
			Assert.Equal(1234, account.gold);
			// The vehicle tab: the car page again, with the driven car.
			ClickGarageButton(Define.GarageAction.VehiclePanelOpened);
			Assert.False(synthesis.gameObject.activeSelf);
			Assert.True(Object.FindObjectOfType<GarageCar>().gameObject.activeSelf);
			Assert.True(Until(() => Viewed() != null && Viewed().stock.GID == hatch));
			Assert.Empty(Host.Exceptions);
		}

		// A material carrying a decoration part: its warning's Ignore goes on to the final confirmation, and Cancel
		// there sends nothing.
		[Fact]
		public void SynthesisWithADecoratedMaterialWarnsThenStillAsksBeforeItStarts()
		{
			long sedan = 0;
			EnterTheGarage(a =>
			{
				a.cars.Add(new Servers.CarRec { gid = sedan = server.State.NewGid(), id = "car_sedan01", level = 1 });
				// Slot 8 is the paint slot, the same slot the decoration test below expects for
				// bought paint.
				a.items.Add(new Servers.ItemRec { gid = server.State.NewGid(), id = "item_paint_Red", cargid = sedan, carslot = 8 });
			});
			CarSynthesis synthesis = OpenSynthesisWith(sport, sedan);
			Click(synthesis.transform.Find("Start").gameObject);
			Assert.True(Until(() => Boxes().Length == 1));
			Assert.Equal("All decoration parts will be destroyed.", Boxes()[0].message.text);
			Click(Boxes()[0].yesButton);
			// The warning's Ignore opens the final question within a second.
			Assert.True(Until(() => Boxes().Length == 1 && Boxes()[0].message.text == "Synthesize these vehicles?", 1));
			// Cancel on the final question must send nothing, which the checks on the sedan and
			// the gold confirm.
			Click(Boxes()[0].noButton);
			Host.Frames(5);

			Assert.Empty(Boxes());
			Assert.False(synthesis.processingBoard.gameObject.activeSelf);
			Assert.NotNull(account.Car(sedan));
			Assert.Equal(1234, account.gold);
			Assert.Empty(Host.Exceptions);
		}

		// Two cars gone on the server; the friend-point gift's car (rewardtype 2) has the car list fetched again
		// (ListCarReq), and its reply drops both from the bag at once with the garage's list open.
		[Fact]
		public void TheCarListFetchedAgainDropsEveryRowOfTheCarsThatLeft()
		{
			long sedan = 0;
			EnterTheGarage(a => { a.cars.Add(new Servers.CarRec { gid = sedan = server.State.NewGid(), id = "car_sedan01", level = 1 }); a.friendpoint = 150; });
			// The next friend-point gift on the server is set here, ahead of the tap on the gift.
			server.State.nextFriendPointGift = 3;
			// The cars are removed on the server only after the client's login, so the client's
			// bag still holds them until the list is fetched again.
			account.cars.RemoveAll(c => c.gid == sport || c.gid == sedan);
			ClickLobbyButton(Define.LobbyAction.FriendOpen);
			Click(Object.FindObjectOfType<FriendShipGift>().gameObject);
			Confirm();
			// The account's last car showing up in the client's bag marks the refetched list as
			// handled.
			Assert.True(Until(() => Bag.Vehicle.Inst.Get(account.cars.Last().gid) != null));

			// The sorted gids of the server's cars must match the grid's rows, with carless keys
			// counted as 0, so a leftover row of a departed car or an empty key makes the two
			// lists differ.
			Assert.Equal(account.cars.Select(c => c.gid).OrderBy(g => g),
				GarageVehicleList.Inst.grid.GetComponentsInChildren<SynthVehicleKey>().Select(k => k.vehicleInst == null ? 0 : k.vehicleInst.stock.GID).OrderBy(g => g));
			Assert.Empty(Host.Exceptions);
		}

		// The shop (its lobby button) at one of its tabs (the tab's button), shown for a frame.
		static void OpenShopTab(string tab)
		{
			ClickLobbyButton(Define.LobbyAction.ShopOpen);
			ShopUIManager shop = null;
			Assert.True(Until(() => (shop = Object.FindObjectOfType<ShopUIManager>()) != null && shop.gameObject.activeInHierarchy));
			Click(shop.transform.Find("Tabs/" + tab).gameObject);
			// One frame lets the tab's page show before the caller looks for its widgets.
			Host.Frame();
		}

		[Fact]
		public void SellingAPartFromTheInventoryPaysItsResale()
		{
			long part = 0;
			EnterTheGarage(a => a.items.Add(new Servers.ItemRec { gid = part = server.State.NewGid(), id = "item_parts_speed_small" }));
			OpenShopTab("Item");
			PlayerItemList list = Object.FindObjectOfType<PlayerItemList>();
			ItemWidget widget = null;
			Assert.True(Until(() => (widget = list.GetComponentsInChildren<ItemWidget>().FirstOrDefault(w => w.IContent is RALNEZO.Content.Instance.Item
				&& ((RALNEZO.Content.Instance.Item)w.IContent).stock.GID == part)) != null));
			// One part out of the inventory's capacity of 30.
			Assert.True(Until(() => list.capacity.text == "1 / 30"));

			Click(widget.gameObject);
			Assert.Equal("Small engine tune", list.itemName.text);
			Assert.Equal("100", list.mitoPrice.price.text);
			Click(list.SellButton);
			Assert.Equal("Small engine tune", Popup<PopupItem>().nameLabel.text);
			Click(DCPopup.Inst.yesButton);
			Assert.True(Until(() => account.Item(part) == null && Bag.Item.Inst.Get(part) == null && Zenbeto.Network.Manager.INST.isQueueEmpty));

			// The server's gold and the client's mito must both reach 1234 + 100 = 1334.
			Assert.Equal(1234 + 100, account.gold);
			Assert.Equal(1234 + 100, MyAccount.Inst.stock.mito);
			Assert.True(Until(() => list.capacity.text == "0 / 30"));
			Assert.Empty(Host.Exceptions);
		}

		// The car's paint as the 3D garage shows it.
		static Color Paint()
		{
			// The path names the hatch's model, so this helper works only while the view shows the
			// Pony Hatch.
			return ViewCar.Inst.transform.Find("car_hatch01(Clone)/Body/car_hatch01_body").renderer.sharedMaterial.GetColor("_Color");
		}

		// The colour of the car's headlight glow.
		static Color Neon()
		{
			return ViewCar.Inst.transform.Find("car_hatch01(Clone)/dm/items/neon").renderer.sharedMaterial.color;
		}

		static ItemWidget Product(ShopDecoPage page, string id)
		{
			return page.GetComponentsInChildren<ItemWidget>().Single(w => ((RALNEZO.Content.Flyweight.Shop)w.IContent).ID == id);
		}

		[Fact]
		public void DecorationsArePreviewedOnTheCarAndBoughtOnePerCategoryWithTheirColour()
		{
			EnterTheGarage();
			OpenShopTab("Decoration");
			ShopDecoPage page = Object.FindObjectOfType<ShopDecoPage>();
			Assert.True(Until(() => Viewed() != null && Viewed().stock.GID == hatch));

			Click(Product(page, "item_paint_Red").gameObject);
			// The bounds accept the red preview without tying the check to exact shader values.
			Assert.True(Until(() => Paint().r > 0.79f && Paint().b < 0.14f));
			Click(page.lightButton.gameObject);
			Click(Product(page, "item_light_Yellow").gameObject);
			Assert.True(Until(() => Neon().r > 0.99f && Neon().g > 0.87f && Neon().b < 0.26f));
			// The decal is drawn by the decal camera (DecalRenderTex) into a texture for the car.
			Click(page.decalButton.gameObject);
			// Two decals tapped on back-to-back frames: the second is drawn while the first still waits its frames.
			Click(Product(page, "item_decal_line").gameObject);
			Host.Frame();
			Click(Product(page, "item_decal_basic").gameObject);
			Host.Frames(10);
			Assert.Empty(Host.Exceptions);
			Assert.True(Until(() => Object.FindObjectOfType<DecalRenderTex>().decalCam.targetTexture is RenderTexture));
			// The total price for the paint, light and decal chosen so far.
			Assert.Equal("900", page.priceMito.price.text);

			// The paint's colour from the picker: hue 0.5 (cyan) at full saturation and brightness.
			Click(page.paintButton.gameObject);
			Click(page.colorButton);
			ColorCustomizing picker = Object.FindObjectOfType<ColorCustomizing>();
			picker.hue.value = 0.5f;
			picker.saturation.value = 1f;
			picker.brightness.value = 1f;
			Assert.True(Until(() => Paint().r < 0.01f && Paint().g > 0.99f && Paint().b > 0.99f));
			Click(picker.okButton);
			Assert.Equal("Customizing", page.itemName.text);

			Click(page.purchaseButton);
			Confirm();
			// There are four items: the veteran's turbo plus the three decorations, each fitted to
			// the car.
			Assert.True(Until(() => account.items.Count == 4 && MyAccount.Inst.vehicle.DecorationPartsCount() == 3));
			Servers.ItemRec paint = account.items.Single(i => i.id == "item_paint_Red"), light = account.items.Single(i => i.id == "item_light_Yellow");
			// Read as red, green and blue in three-digit groups, the expected values match the
			// test's colours: the picked cyan 0,255,255 gives 255255, and the light's 255,224,064
			// fits the neon bounds checked above.
			Assert.Equal(new long[] { hatch, 8, 255255 }, new[] { paint.cargid, paint.carslot, paint.optionval });
			Assert.Equal(new long[] { hatch, 10, 255224064 }, new[] { light.cargid, light.carslot, light.optionval });
			Servers.ItemRec decal = account.items.Single(i => i.id == "item_decal_basic");
			// The decal bought is the second one tapped, and it is fitted to slot 9 between the
			// paint and the light.
			Assert.Equal(new long[] { hatch, 9, 255255255 }, new[] { decal.cargid, decal.carslot, decal.optionval });
			// 1234 - 900 leaves 334 on both the client and the server.
			Assert.Equal(1234 - 900, MyAccount.Inst.stock.mito);
			Assert.Equal(1234 - 900, account.gold);
			Assert.Empty(Host.Exceptions);
		}
	}
}
