/*
 * Keeps the six shop tab toggles in step with ShopButtonEvent. Each Open action sets its own tab's
 * UIToggle to true, hides that tab's first child and shows the first child of the other five tabs.
 * Actions not listed here, such as ClosePanel, leave the toggles unchanged. The handler registers
 * in Awake and unregisters in OnDestroy.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShopToggleButtons : MonoBehaviour, EventManager.IHandler
	{
		public UIToggle btnGacha;
		public UIToggle btnVehicle;
		public UIToggle btnCharacter;
		public UIToggle btnDecoration;
		public UIToggle btnItem;
		public UIToggle btnCash;

		void Awake()
		{
			Evaluation.ASSERT(btnGacha);
			Evaluation.ASSERT(btnVehicle);
			Evaluation.ASSERT(btnCharacter);
			Evaluation.ASSERT(btnDecoration);
			Evaluation.ASSERT(btnItem);
			Evaluation.ASSERT(btnCash);

			ShopButtonEvent.Register(this);
		}

		void OnDestroy()
		{
			ShopButtonEvent.Unregister(this);
		}

		#region EventManager.IHandler member
		public void OnEvent(IEvent iEvent)
		{
			// Uses an is-check, so subclasses of ShopButtonEvent are handled too, unlike the exact
			// type match in the sub-panels.
			if( iEvent is ShopButtonEvent)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				switch(evt.action)
				{
					// Exactly one tab has its first child hidden per action, e.g. OpenGatha hides
					// btnGacha's child and shows the children of the other five tabs.
					case Define.ShopAction.OpenGatha:
						btnGacha.value = true;

						SetActive(btnGacha.transform, false);
						SetActive(btnVehicle.transform, true);
						SetActive(btnCharacter.transform, true);
						SetActive(btnDecoration.transform, true);
						SetActive(btnItem.transform, true);
						SetActive(btnCash.transform, true);
						break;
					case Define.ShopAction.OpenVehicles:
						btnVehicle.value = true;

						SetActive(btnGacha.transform, true);
						SetActive(btnVehicle.transform, false);
						SetActive(btnCharacter.transform, true);
						SetActive(btnDecoration.transform, true);
						SetActive(btnItem.transform, true);
						SetActive(btnCash.transform, true);
						break;
					case Define.ShopAction.OpenCharacters:
						btnCharacter.value = true;
						
						SetActive(btnGacha.transform, true);
						SetActive(btnVehicle.transform, true);
						SetActive(btnCharacter.transform, false);
						SetActive(btnDecoration.transform, true);
						SetActive(btnItem.transform, true);
						SetActive(btnCash.transform, true);
						break;
					case Define.ShopAction.OpenDecoration:
						btnDecoration.value = true;

						SetActive(btnGacha.transform, true);
						SetActive(btnVehicle.transform, true);
						SetActive(btnCharacter.transform, true);
						SetActive(btnDecoration.transform, false);
						SetActive(btnItem.transform, true);
						SetActive(btnCash.transform, true);
						break;
					case Define.ShopAction.OpenItems:
						btnItem.value = true;

						SetActive(btnGacha.transform, true);
						SetActive(btnVehicle.transform, true);
						SetActive(btnCharacter.transform, true);
						SetActive(btnDecoration.transform, true);
						SetActive(btnItem.transform, false);
						SetActive(btnCash.transform, true);
						break;
					case Define.ShopAction.OpenCash:
						btnCash.value = true;

						SetActive(btnGacha.transform, true);
						SetActive(btnVehicle.transform, true);
						SetActive(btnCharacter.transform, true);
						SetActive(btnDecoration.transform, true);
						SetActive(btnItem.transform, true);
						SetActive(btnCash.transform, false);
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Only the first child of the toggle's transform is switched; the toggle object itself
		/// stays active.
		/// </summary>
		void SetActive(Transform trans, bool active)
		{
			if (null != trans.GetChild(0))
			{
				GameObject flag = trans.GetChild(0).gameObject;
				flag.SetActive(active);
			}
		}
	}
}
