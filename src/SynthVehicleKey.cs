using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// One row of the garage's car list: the car's icon, name and level, a mark when it is the
	/// car in use and a highlight when it is picked. A click picks it: to look at in the garage,
	/// or in the synthesis panel as the base car (the first pick) or the material.
	/// </summary>
	public class SynthVehicleKey : MonoBehaviour, EventManager.IHandler
	{
		public UITexture icon;
		public UILabel nameLabel;
		public UILabel levelLabel;
		public GameObject equipMark;
		public GameObject selectMark;

		public Content.Instance.Vehicle vehicleInst;
		/// <summary>
		/// The level shown, so the list can tell a car that synthesis raised.
		/// </summary>
		public int initialLevel;

		void Awake()
		{
			GarageButtonEvent.Register(this);
		}

		void OnDestroy()
		{
			GarageButtonEvent.Unregister(this);
		}

		public void Open(Content.Instance.Vehicle vehicle)
		{
			vehicleInst = vehicle;
			Refresh();
			SelectOnOff(false);
		}

		public void Clone(SynthVehicleKey source)
		{
			Open(source.vehicleInst);
			initialLevel = source.initialLevel;
		}

		/// <summary>
		/// Shows the car as it is now.
		/// </summary>
		public void Refresh()
		{
			if (null == vehicleInst)
			{
				return;
			}
			initialLevel = vehicleInst.stock.level;

			if (null != icon)
			{
				Utility.VehicleIconAssetLoadAsync(vehicleInst.stock.ID, icon);
			}
			if (null != nameLabel && null != vehicleInst.stock.flyweight)
			{
				nameLabel.text = vehicleInst.stock.flyweight.Name;
			}
			if (null != levelLabel)
			{
				levelLabel.text = string.Format("Lv.{0}", vehicleInst.stock.level);
			}
			if (null != equipMark)
			{
				Content.Instance.Vehicle used = Content.Instance.MyAccount.Inst.vehicle;
				equipMark.SetActive(null != used && used.stock.GID == vehicleInst.stock.GID);
			}
		}

		/// <summary>
		/// After the car bag was rebuilt: the car with the same GID, or null when it has gone.
		/// </summary>
		public void OnVehicleBagReset()
		{
			if (null != vehicleInst)
			{
				vehicleInst = Content.Instance.Bag.Vehicle.Inst.Get(vehicleInst.stock.GID);
			}
		}

		public void SelectOnOff(bool on)
		{
			if (null != selectMark)
			{
				selectMark.SetActive(on);
			}
		}

		void OnClick()
		{
			if (null == vehicleInst)
			{
				return;
			}

			// extraData below zero picks the base car of a synthesis, zero or above the material
			int extraData = -1;
			if (null != GarageVehicleList.Inst && GarageVehicleList.Inst.IsSynthPanel && null != SynthBasicVehicle.Inst
				&& null != SynthBasicVehicle.Inst.target && !ReferenceEquals(SynthBasicVehicle.Inst.target, vehicleInst))
			{
				extraData = 0;
			}

			GarageButtonEvent evt = GarageButtonEvent.Instance();
			evt.action = Define.GarageAction.VehicleSelected;
			evt.extraData = extraData;
			evt.iConent = vehicleInst;
			evt.Execute();
		}

		public void OnEvent(IEvent iEvent)
		{
			GarageButtonEvent evt = iEvent as GarageButtonEvent;
			if (null == evt || Define.GarageAction.VehicleSelected != evt.action || null == vehicleInst)
			{
				return;
			}

			bool mine = ReferenceEquals(evt.iConent, vehicleInst);
			if (null != GarageVehicleList.Inst && GarageVehicleList.Inst.IsSynthPanel)
			{
				// both picks of a synthesis stay lit
				mine = mine || IsTarget(SynthBasicVehicle.Inst) || IsTarget(SynthMaterialVehicle.Inst);
			}
			SelectOnOff(mine);
		}

		bool IsTarget(ISynthSelectedVehicle panel)
		{
			return null != panel && ReferenceEquals(panel.target, vehicleInst);
		}
	}
}
