/*
 * Lets the player browse vehicles from Flyweight.Vehicle.POOL by category and buy them for mito.
 * BuildVehicleArray groups the supported vehicles into vehicleDic and fills the category popup.
 * The popup's value is the key into vehicleDic, and index is a position in that key's list. That
 * pair is shared by the category change, the arrow buttons, the purchase flow and the full-screen
 * viewer. A purchase runs in two steps: RequestPurchaseVehicle checks funds and bag space and
 * opens a confirm popup, and the popup's callback PurchaseVehicle sends BuyCarReq.
 */
using System;
using System.Collections.Generic;
using Flyweight = RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	public class ShopVehicles : SubPanel, EventManager.IHandler
	{
		/// <summary>
		/// Picks which price widget is shown; both widgets display fly.PriceMito.
		/// </summary>
		public bool useCash;

		public UIPopupList vehicleCategory;

		/// <summary>
		/// Keyed by "All" and by each vehicle Type; every supported vehicle appears both in "All"
		/// and in its own Type list.
		/// </summary>
		Dictionary<string, List<Flyweight.Vehicle>> vehicleDic = new Dictionary<string, List<Flyweight.Vehicle>>();
		public DCPrice cashPrice;
		public DCPrice mitoPrice;

		public UITexture garageRenTex;
		/// <summary>
		/// Reset to 0 on OpenVehicles and on every category change.
		/// </summary>
		int index = 0;

		public UnityEngine.GameObject rightButton;
		public UnityEngine.GameObject leftButton;
		public UnityEngine.GameObject purchase;

		protected override void _Awake()
		{
			Evaluation.ASSERT(garageRenTex);
			Evaluation.ASSERT(rightButton);
			Evaluation.ASSERT(leftButton);
			Evaluation.ASSERT(purchase);
			Evaluation.ASSERT(cashPrice);
			Evaluation.ASSERT(mitoPrice);
			Evaluation.ASSERT(vehicleCategory);
			
			BuildVehicleArray();
			// OnChangeCategory runs from the popup's onChange, so it fires when the category
			// selection changes.
			EventDelegate.Add(vehicleCategory.onChange, OnChangeCategory);

			ShopButtonEvent.Register(this);
			UIEventListener.Get(rightButton).onClick += new UIEventListener.VoidDelegate(RightButton);
			UIEventListener.Get(leftButton).onClick += new UIEventListener.VoidDelegate(LeftButton);
			UIEventListener.Get(purchase).onClick += RequestPurchaseVehicle;
			UIEventListener.Get(garageRenTex.gameObject).onClick += OpenFullScreenVechicle;
		}
		protected override void _OnDestroy()
		{
			UIEventListener.Get(rightButton).onClick -= new UIEventListener.VoidDelegate(RightButton);
			UIEventListener.Get(leftButton).onClick -= new UIEventListener.VoidDelegate(LeftButton);
			UIEventListener.Get(purchase).onClick -= RequestPurchaseVehicle;
			UIEventListener.Get(garageRenTex.gameObject).onClick -= OpenFullScreenVechicle;
			
			ShopButtonEvent.Unregister(this);

			cashPrice = null;
			mitoPrice = null;
			garageRenTex = null;
			rightButton = null;
			leftButton = null;
			purchase = null;

			// The popup's items list is emptied and released here, along with the other
			// references.
			vehicleCategory.items.Clear();
			vehicleCategory.items = null;
			vehicleCategory = null;
		}
		protected override void _OnDisable()
		{
			if (null != garageRenTex)
			{
				garageRenTex.mainTexture = null;
			}
		}

		#region EventManager.IHandler member
		public void OnEvent(IEvent iEvent)
		{
			var evtType = iEvent.GetType();
			if (typeof(ShopButtonEvent) == evtType)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				switch (evt.action)
				{
					// Each time the tab opens it selects the first category, "All", and the first
					// vehicle; the arrows appear only when that list holds 2 or more vehicles.
					case Define.ShopAction.OpenVehicles:
						MoveForward(true);
						index = 0;
                        string category = vehicleCategory.items[0];
                        vehicleCategory.value = category;

                        List<Flyweight.Vehicle> llist = vehicleDic[category];
                        rightButton.SetActive(1 < llist.Count);
                        leftButton.SetActive(1 < llist.Count);

						break;
					case Define.ShopAction.ClosePanel:
						break;

					default:
						MoveForward(false);
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Example: POOL has supported A (Sedan), B (Truck) and C (Sedan) and an unsupported D,
		/// giving items All, Sedan, Truck and lists All=[A,B,C], Sedan=[A,C], Truck=[B].
		/// </summary>
		void BuildVehicleArray()
		{
			vehicleCategory.items.Clear();
			vehicleCategory.items.Add("All");

			List<Flyweight.Vehicle> allList;
			// An existing "All" list is cleared and reused instead of being replaced.
			if (vehicleDic.TryGetValue("All", out allList))
			{
				allList.Clear();
			}
			else
			{
				allList = new List<Flyweight.Vehicle>();
				vehicleDic.Add("All", allList);
			}
            
            foreach (Flyweight.Vehicle v in Flyweight.Vehicle.POOL)
            {
                if (v.Support)
				{
					List<Flyweight.Vehicle> list;
					if (vehicleDic.TryGetValue(v.Type, out list))
					{
						list.Add(v);
					}
					else
					{
						list = new List<Flyweight.Vehicle>();
						list.Add(v);

						vehicleDic.Add(v.Type, list);
						// A category is added to the popup only when its Type is first seen, so
						// items follow POOL order without repeats.
						vehicleCategory.items.Add(v.Type);
					}

					allList.Add(v);
				}
			}

			// Starts on "All" with the first vehicle.
			vehicleCategory.value = vehicleCategory.items[0];
			index = 0;
		}
        public void RequestPurchaseVehicle(UnityEngine.GameObject go)
		{
			Flyweight.Vehicle fly = vehicleDic[vehicleCategory.value][index];
			if (fly == null)
				return;

			long mitoPrice = fly.PriceMito;
			long myPrice = Content.Instance.MyAccount.Inst.stock.mito;

			// A FirstFree vehicle is free only while the vehicle bag is empty; in that case the
			// mito check is skipped and the popup is marked free.
			bool bFirst = (fly.FirstFree && (0 == Content.Instance.Bag.Vehicle.Inst.Count));

			int emptySpace = Content.Instance.Bag.Vehicle.Inst.EmptySpace;

			// Example: price 1000, mito 800 and not first → a message box whose Shop button opens
			// the mito shop, and nothing is bought.
			if (( ! bFirst) && (myPrice < mitoPrice))
			{
				Content.Instance.Localize local = Flyweight.Localize.POOL.Create("not_enough_mito");
				MessageBox.Open("DC_Mobile", local.ToString(), "Shop", "Cancel", PageHelper.OpenMitoShop, () => { return; }, MessageBox.Type.Message);
				return;
			}
			
			// A full bag is checked only after funds are confirmed; its Shop button opens the item
			// shop.
			if (emptySpace == 0)
			{
				Content.Instance.Localize local = Flyweight.Localize.POOL.Create("not_enough_space_in_inventory");
                MessageBox.Open("DC_Mobile", local.ToString(), "Shop", "Cancel", PageHelper.OpenItemShop, () => { return; }, MessageBox.Type.Message);
				return;
			}

			DCPopup.Optionable option = new DCPopup.Optionable();
			option.Init();
			option.useWarningTilte = false;
			option.useCash = false;
            option.isFree = bFirst;
			option.iContent = fly;
			// Nothing is sent yet; PurchaseVehicle runs only when the popup calls it back.
			DCPopup.Create(Define.Contents.Vehicle, PurchaseVehicle, option);
        }
		/// <summary>
		/// Reads the selection again when the callback runs, looks the vehicle up in POOL by ID,
		/// and works out the first-free flag again as 1 or 0 from the bag's current count.
		/// </summary>
		public void PurchaseVehicle()
		{
            Flyweight.Vehicle f = vehicleDic[vehicleCategory.value][index];
            if (!Flyweight.Vehicle.POOL.Get(	f.ID, out f))
			{
				Evaluation.ASSERT(false);
				return;
			}

            BuyCarReq req = BuyCarReq.Instance();
			req.id = f.ID;
			req.first = (f.FirstFree && (Content.Instance.Bag.Vehicle.Inst.Count == 0)) ? 1 : 0;
			Network.Proxy.Send(req);
		}

		public void RightButton(UnityEngine.GameObject go)
		{
			IndexControll(true);
		}
		public void LeftButton(UnityEngine.GameObject go)
		{
			IndexControll(false);
		}

		/// <summary>
		/// Wraps like the decoration panel, e.g. 4 vehicles, Left from 0 gives 3; then updates the
		/// prices, garage vehicle and ability bar, but not the 3D view. If the category key is
		/// missing, nothing changes.
		/// </summary>
		void IndexControll(bool isRight)
		{
			List<Flyweight.Vehicle> list = null;
			if(false == vehicleDic.TryGetValue(vehicleCategory.value, out list))
			{
				return;
			}

			if(isRight)
			{
				index += 1;
				if(index >= list.Count)
				{
					index = 0;
				}
			}
			else
			{
				index -= 1;
				if(index < 0)
				{
					index = list.Count - 1;
				}
			}

			Flyweight.Vehicle fly = list[index];
			
			if (useCash)
			{
				cashPrice.SetPrice(fly.PriceMito);
				cashPrice.SetActive(true);
				mitoPrice.SetActive(false);
			}
			else
			{
				// While the tutorial is still running, both prices are hidden in mito mode.
				if (TutorialManager.Inst.ShutdownTutorial)
				{
					mitoPrice.SetPrice(fly.PriceMito);
					mitoPrice.SetActive(true);
					cashPrice.SetActive(false);
				}
				else
				{
					mitoPrice.SetActive(false);
					cashPrice.SetActive(false);
				}
			}
			
			GarageInfoEvent evt = GarageInfoEvent.Instance();
			evt.page = Define.AbilityPage.ShopVehicle;
			evt.action = Define.GarageInfoEvent.CreateVehicle;
			evt.content = fly;
			evt.Execute();

			UpdateAbilityBar ability = UpdateAbilityBar.Instance();
			ability.page = Define.AbilityPage.ShopVehicle;
			ability.contents = Define.Contents.Vehicle;
			ability.iContent = fly;
			ability.Execute();
		}
		/// <summary>
		/// Always restarts at index 0 and also refreshes the 3D view bound to garageRenTex, which
		/// the arrow buttons do not.
		/// </summary>
		public void OnChangeCategory()
		{
			index = 0;

			List<Flyweight.Vehicle> list = null;
			string key = vehicleCategory.value;
			if (false == vehicleDic.TryGetValue(key, out list))
			{
				Evaluation.ASSERT(list, "can't found category....");
				return;
			}

			rightButton.SetActive(1 < list.Count);
			leftButton.SetActive(1 < list.Count);

			Flyweight.Vehicle fly = list[index];

			GarageInfoEvent evt = GarageInfoEvent.Instance();
			evt.page = Define.AbilityPage.ShopVehicle;
			evt.action = Define.GarageInfoEvent.CreateVehicle;
			evt.content = fly;
			evt.Execute();

			UpdateAbilityBar ability = UpdateAbilityBar.Instance();
			ability.page = Define.AbilityPage.ShopVehicle;
			ability.contents = Define.Contents.Vehicle;
			ability.iContent = fly;
			ability.Execute();

			
			Update3DView evt3D = Update3DView.Instance();
			evt3D.page = Define.AbilityPage.ShopVehicle;
			evt3D.uiTexture = garageRenTex;
			evt3D.once = false;
			evt3D.Execute();
		}
		/// <summary>
		/// When the panel becomes visible, it redraws the current category and index: the arrows,
		/// the 3D view, the ability bar and the price widgets, following the same price rules as
		/// IndexControll.
		/// </summary>
		protected override void OnPanelVisible()
		{
			List<Flyweight.Vehicle> list = null;
			if (false == vehicleDic.TryGetValue(vehicleCategory.value, out list))
			{
				Dev.Log.Error(list);
			}

			rightButton.SetActive(1 < list.Count);
			leftButton.SetActive(1 < list.Count);

			Flyweight.Vehicle fly = list[index];

			Update3DView evt3D = Update3DView.Instance();
			evt3D.page = Define.AbilityPage.ShopVehicle;
			evt3D.uiTexture = garageRenTex;
			evt3D.once = false;
			evt3D.Execute();

			UpdateAbilityBar ability = UpdateAbilityBar.Instance();
			ability.contents = Define.Contents.Vehicle;
			ability.page = Define.AbilityPage.ShopVehicle;
			ability.iContent = fly;
			ability.Execute();

			if(useCash)
			{
				cashPrice.SetPrice(fly.PriceMito);
				cashPrice.SetActive(true);
				mitoPrice.SetActive(false);
			}
			else
			{
				if (TutorialManager.Inst.ShutdownTutorial)
				{
					mitoPrice.SetPrice(fly.PriceMito);
					mitoPrice.SetActive(true);
					cashPrice.SetActive(false);
				}
				else
				{
					mitoPrice.SetActive(false);
					cashPrice.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Opens the full-screen viewer on the vehicle at the current category and index.
		/// </summary>
		public void OpenFullScreenVechicle(UnityEngine.GameObject go)
		{
			List<Flyweight.Vehicle> list = null;
			if (false == vehicleDic.TryGetValue(vehicleCategory.value, out list))
			{
				Dev.Log.Error(list);
			}

			FullScreenViewer.Create(list[index]);
		}
	}
}
