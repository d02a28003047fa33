/*
 * Shows the player's own vehicles in the decoration sub-panel and sends the one on display to the
 * garage preview, the ability bar, the 3D render texture and the deco page. An OpenDecoration shop
 * event resets the deco page, rebuilds vehicleList from the vehicle bag, shows the panel and
 * starts on the account's current vehicle. After that, Right and Left step index around the list,
 * and the full-screen viewer reads the same index. Any other shop action except ClosePanel hides
 * the panel. On disable it tears down the deco widgets, clears the render texture and announces
 * that color customization has closed.
 */
using System.Collections.Generic;
using UnityEngine;
namespace RALNEZO
{
	public class ShopDecoration : SubPanel, EventManager.IHandler
	{
		public ShopDecoPage decoPage;
		public UITexture garageRenTex;
		public GameObject rightButton;
		public GameObject leftButton;

		/// <summary>
		/// Rebuilt from the bag on each OpenDecoration; index is a position in this list and only
		/// means something while the list is non-empty.
		/// </summary>
		List<Content.Instance.Vehicle> vehicleList = new List<Content.Instance.Vehicle>();
		int index;

		protected override void _Awake()
		{
			Evaluation.ASSERT(decoPage);
			Evaluation.ASSERT(garageRenTex);
			Evaluation.ASSERT(rightButton);
			Evaluation.ASSERT(leftButton);

			// _OnDestroy removes these handlers with newly built delegates; that works because
			// delegate removal matches on target and method, not on the delegate instance.
			UIEventListener.Get(rightButton).onClick += new UIEventListener.VoidDelegate(Right);
			UIEventListener.Get(leftButton).onClick += new UIEventListener.VoidDelegate(Left);
			UIEventListener.Get(garageRenTex.gameObject).onClick += OpenFullScreenVehicle;
			ShopButtonEvent.Register(this);
		}
		protected override void _OnDestroy()
		{
			UIEventListener.Get(rightButton).onClick -= new UIEventListener.VoidDelegate(Right);
			UIEventListener.Get(leftButton).onClick -= new UIEventListener.VoidDelegate(Left);
			UIEventListener.Get(garageRenTex.gameObject).onClick -= OpenFullScreenVehicle;
			ShopButtonEvent.Unregister(this);
		}
		protected override void _OnDisable()
		{
			DestroyWidget();

			if (garageRenTex != null)
			{
				garageRenTex.mainTexture = null;
			}

			// Sent on every disable, however the panel was left, so listeners always learn that
			// color customization has closed.
			ShopColorCustomEvent evt = ShopColorCustomEvent.Instance();
			evt.action = Define.ShopColorCustomAction.Close;
			evt.isCreateCar = true;
			evt.Execute();

		}

		public void OnEvent(IEvent iEvent)
		{
			var evtType = iEvent.GetType();
			if (typeof(ShopButtonEvent) == evtType)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				switch (evt.action)
				{
					// The deco page is reset before the list is rebuilt and the panel is shown, so
					// the page never keeps data from an earlier visit.
					case Define.ShopAction.OpenDecoration:
						Initialize();
						LoadVehicleList();
						MoveForward(true);
						// index is moved to this vehicle, so the first Right or Left press steps
						// from it; a vehicle missing from the list starts at 0.
						index = Mathf.Max(0, vehicleList.IndexOf(Content.Instance.MyAccount.Inst.vehicle));
						ShowVehicle(Content.Instance.MyAccount.Inst.vehicle);
						break;
					// Closing the whole shop is handled by ShopUIManager, so this panel ignores it
					// here.
					case Define.ShopAction.ClosePanel:
						break;

					// Any other tab's Open action hides this sub-panel.
					default:
						MoveForward(false);
						break;
				}
			}
		}

		/// <summary>
		/// Bag entries that are not Content.Instance.Vehicle are skipped, so the list can be
		/// shorter than the bag.
		/// </summary>
		void LoadVehicleList()
		{
			vehicleList.Clear();

			foreach (object iVehicle in Content.Instance.Bag.Vehicle.Inst)
			{
				var vehicle = iVehicle as Content.Instance.Vehicle;

				if (vehicle != null)
				{
					vehicleList.Add(vehicle);
				}
			}
		}
		/// <summary>
		/// Wraps at both ends, e.g. with 3 vehicles, Right from index 2 gives 0 and Left from 0
		/// gives 2; an empty list leaves index unchanged.
		/// </summary>
		void IndexControll(bool isRight)
		{
			if (vehicleList == null || vehicleList.Count == 0)
				return;

			if (isRight)
			{
				index++;

				if( index >= vehicleList.Count)
				{
					index = 0;
				}
			}
			else
			{
				index--;

				if (index < 0)
				{
					index = vehicleList.Count - 1;
				}
			}
		}

		/// <summary>
		/// Each event is tagged with the ShopDecoration page and carries the vehicle; the 3D view
		/// is bound to garageRenTex with once set to false.
		/// </summary>
		void ShowVehicle(IContent _iContent)
		{
			GarageInfoEvent evt = GarageInfoEvent.Instance();
			evt.page = Define.AbilityPage.ShopDecoration;
			evt.action = Define.GarageInfoEvent.CreateVehicle;
			evt.content = _iContent;
			evt.Execute();

			UpdateAbilityBar ability = UpdateAbilityBar.Instance();
			ability.page = Define.AbilityPage.ShopDecoration;
			ability.contents = Define.Contents.Vehicle;
			ability.iContent = _iContent;
			ability.Execute();

			Update3DView evt3D = Update3DView.Instance();
			evt3D.page = Define.AbilityPage.ShopDecoration;
			evt3D.uiTexture = garageRenTex;
			evt3D.once = false;
			evt3D.Execute();

			decoPage.Open(_iContent);
		}

		public void Right(GameObject go)
		{
			if (vehicleList.Count == 0)
				return;

			// The deco page is reset before the index moves, so the next vehicle does not inherit
			// the previous vehicle's page state.
			decoPage.ReSet(false);

			IndexControll(true);
			ShowVehicle(vehicleList[index]);
		}
		public void Left(GameObject go)
		{
			if (vehicleList.Count == 0)
				return;

			decoPage.ReSet(false);
			IndexControll(false);

			ShowVehicle(vehicleList[index]);
		}
		protected override void OnPanelVisible()
		{
			Update3DView evt3D = Update3DView.Instance();
			evt3D.page = Define.AbilityPage.ShopDecoration;
			evt3D.uiTexture = garageRenTex;
			evt3D.once = false;
			evt3D.Execute();

		}

		public void OpenFullScreenVehicle(GameObject go)
		{
			// With no vehicles loaded there is nothing to show, so it logs a warning and returns.
			if (vehicleList.Count == 0)
			{
				Dev.Log.Warning("[DC] this function only works in Online-Mode.");
				return;
			}

			FullScreenViewer.Create(vehicleList[index]);
		}

		public void Initialize()
		{
			decoPage.Initialize();
		}

		public void DestroyWidget()
		{
			decoPage.DestroyWidget();
		}
	}

}
