/*
 * Vehicle popup style with a buy view for vehicle flyweights and a sell view for owned vehicle
 * instances. Both views set the name, the vehicle icon and the grade sprite.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class PopupVehicle : DCPopupStyle {

		public override Define.Contents Content { get { return Define.Contents.Vehicle; } }

		public UISprite grade = null;
		public bool isFree = false;

		/// <summary>
		/// base.SetOption is not called here, so useCash is not taken from the option. Any content
		/// that is not a flyweight is handled as an owned instance.
		/// </summary>
		override public void SetOption (DCPopup.Optionable option) {
				isFree = option.isFree;
				if (option.iContent is RALNEZO.Content.Flyweight.Vehicle) {
						SetAsBuy(option.iContent);
				}
				else {
						SetAsSell(option.iContent);
				}				
		}

		public void SetAsBuy(IContent content) {
			RALNEZO.Content.Flyweight.Vehicle flyweight = content as RALNEZO.Content.Flyweight.Vehicle;
			// An unowned vehicle shows the grade icon for level 1.
			string gradeSpriteName = Utility.GetVehicleGradeIconName (1, true);
			SetText(nameLabel, flyweight.Name);
			SetImage(uiImage, content);
			SetImage(grade, gradeSpriteName);

			if (!isFree) {
					if (useCash) {
							mitoPrice.SetActive (false);
							cashPrice.SetActive (true);
							cashPrice.SetPrice (flyweight.PriceMito);
					} else {
							mitoPrice.SetActive (true);
							cashPrice.SetActive (false);
							mitoPrice.SetPrice (flyweight.PriceMito);
					}
			} else {
					cashPrice.SetActive (false);
					mitoPrice.SetActive (false);
			}
		}

		public void SetAsSell(IContent content) {
			RALNEZO.Content.Instance.Vehicle vehicle = content as RALNEZO.Content.Instance.Vehicle;
			RALNEZO.Content.Flyweight.Vehicle flyweight = vehicle.stock.flyweight;
			// The grade icon and the resale price both come from the instance's stock level,
			// looked up in the flyweight's upgrade table.
			string gradeSpriteName = Utility.GetVehicleGradeIconName (vehicle.stock.level, true);
			SetText(nameLabel, flyweight.Name);
			SetImage(uiImage, content);
			SetImage(grade, gradeSpriteName);

			RALNEZO.Content.Flyweight.VehicleUpgrade.Level upgradeFly = flyweight.UpgradeFly.Get (vehicle.stock.level);

			mitoPrice.SetActive (true);
			cashPrice.SetActive (false);
			
			mitoPrice.SetPrice (upgradeFly.resellMito);
		}
	}
}
