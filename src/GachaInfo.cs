/*
 * Shows details for a gacha result when a GachaMachineEvent arrives, using the car panel or the
 * item panel as the event's action selects. For a car it builds a Vehicle instance from the
 * event's id and level and passes it through three events in turn: Update3DView renders into the
 * car panel's texture, UpdateAbilityBar fills the shop gacha ability page, and GarageInfoEvent
 * creates the vehicle. For an item it sets the sprite and the name from the item pool.
 */
using UnityEngine;

namespace RALNEZO
{
	public class GachaInfo : MonoBehaviour , EventManager.IHandler
	{
		public GameObject			carInfo			= null;
		public GameObject			itemInfo		= null;
		/// <summary>
		/// GachaCarInfo taken from carInfo in Start; its tex is the texture the 3D view renders
		/// into.
		/// </summary>
		private GachaCarInfo		child			= null;
		
		void Awake()
		{
			GachaMachineEvent.Register (this);
		}
		
		void OnDestroy()
		{
			GachaMachineEvent.Unregister(this);
		}
		
		void Start()
		{
			Evaluation.ASSERT(carInfo);
			Evaluation.ASSERT (itemInfo);
			child	= carInfo.GetComponent<GachaCarInfo>();
			
			// Both panels start hidden, and only a handled event turns one on.
			carInfo.SetActive(false);
			itemInfo.SetActive (false);
		}

		public void OnEvent (IEvent iEvent)
		{
			if(iEvent as GachaMachineEvent != null){
				SetGachaInfo((iEvent as GachaMachineEvent));
			}
		}

		/// <summary>
		/// Actions other than the two info actions are ignored.
		/// </summary>
		private void SetGachaInfo(GachaMachineEvent evt)
		{
			switch (evt.action) {
			case Define.GachaMachineAction.GachaCarInfo:
				CreateGachaCarInfo(evt.id, evt.level);
				break;
			case Define.GachaMachineAction.GachaItemInfo:
				CreateGachaItemInfo(evt.id);
				break;
			default:
				break;
			}
		}

		private void CreateGachaCarInfo(string id, int level)
		{
			carInfo.SetActive(true);
			itemInfo.SetActive(false);
			
			RALNEZO.Content.Instance.Vehicle.Stock stock = new RALNEZO.Content.Instance.Vehicle.Stock();
			stock.ID	 = id;
			stock.level	 = level;
			RALNEZO.Content.Instance.Vehicle vehicle = new RALNEZO.Content.Instance.Vehicle(ref stock);
			
			Update3DView update3DView = Update3DView.Instance();
			update3DView.uiTexture		= child.tex;
			update3DView.once = false;
			update3DView.Execute();
			
			UpdateAbilityBar updateAbilityBar = UpdateAbilityBar.Instance();
			updateAbilityBar.contents = Define.Contents.Vehicle;
			updateAbilityBar.page 	  = Define.AbilityPage.ShopGachaPopup;
			updateAbilityBar.iContent = vehicle;
			updateAbilityBar.Execute();
			
			GarageInfoEvent garageInfoEvent = GarageInfoEvent.Instance();
			garageInfoEvent.action = Define.GarageInfoEvent.CreateVehicle;
			garageInfoEvent.content = vehicle;
			garageInfoEvent.Execute();
			
			vehicle = null;
		}

		private void CreateGachaItemInfo(string id)
		{
			itemInfo.SetActive (true);
			GachaItemInfo evt = itemInfo.GetComponent<GachaItemInfo>();
			evt.itemImg.spriteName = id;
			
			RALNEZO.Content.Flyweight.Item item = null;
			
			// If the id is not in the pool, the name label keeps its previous text while the
			// sprite already shows the new id.
			if (RALNEZO.Content.Flyweight.Item.POOL.Get (id, out item)) {
				evt.itemName.text = item.Name;
			}
		}

	}
}
