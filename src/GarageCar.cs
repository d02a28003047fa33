/*
 * Drives the garage's car view by turning garage-button, full-screen, content-changed and
 * lobby-button events into updates of the shown car, its 3D render, the ability bar, the parts
 * page and the parts inventory. ShowVehicle is the hub: it stores the car in targetContent, and
 * equipping, selling and the full-screen viewer all act on that field afterward. Equipping and
 * selling each pass through a confirmation dialog. Selling always sends a network request;
 * equipping sends one when online and updates the account directly when offline. Replies come back
 * as ContentChanged events that redraw the view, and isOpenPanel decides which events may redraw
 * the render texture.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class GarageCar : SubPanel, EventManager.IHandler
{
	public UITexture garageRenTex;
	
	public GaragePartsPage partsPage;
	public GaragePartsInven partsInventroy;
	
	/// <summary>
	/// Holds the content last passed to ShowVehicle; it is null until a car is shown and is reset
	/// on destroy. Equip and sell return early while it is null.
	/// </summary>
	IContent targetContent = null;
	/// <summary>
	/// Set by VehiclePanelOpened and cleared by ClosePanel or the default close branch; while
	/// false, closing full screen and VehicleSelected leave the render texture alone.
	/// </summary>
	bool isOpenPanel = false;
	#region GarageSubPanel implemented
	
	protected override void _Awake()
	{
		Evaluation.ASSERT(garageRenTex);
		Evaluation.ASSERT(partsPage);
		Evaluation.ASSERT(partsInventroy);
		
		// Clicking the render opens the full-screen viewer for targetContent; this subscription is
		// paired with its removal in _OnDestroy.
		UIEventListener.Get(garageRenTex.gameObject).onClick += OpenVehicleFullScreen;
		
		// Each registration here has a matching Unregister in _OnDestroy, so the two lists must
		// change together.
		GarageButtonEvent.Register(this);
		FullScreenEvent.Register(this);
		ContentChanged.Register(this);
		LobbyButtonEvent.Register(this);
	}
	
	protected override void _OnDestroy()
	{
		UIEventListener.Get(garageRenTex.gameObject).onClick -= OpenVehicleFullScreen;
		garageRenTex.mainTexture = null;
		
		GarageButtonEvent.Unregister(this);
		FullScreenEvent.Unregister(this);
		ContentChanged.Unregister(this);
		LobbyButtonEvent.Unregister(this);
		
		targetContent = null;
	}
	
	protected override void _OnDisable()
	{
		// Drops the displayed render whenever the panel is disabled; the null check covers an
		// unassigned field.
		if(null != garageRenTex)
		{
			garageRenTex.mainTexture = null;	
		}
	}
	
	#endregion
	public void OnEvent(IEvent iEvent) 
	{
		// The first three branches match only the exact runtime type, so a subclass of those
		// events is not caught; the lobby branch uses "is" instead.
		System.Type typeOfEvent = iEvent.GetType();
		if(typeof(FullScreenEvent) == typeOfEvent)
		{
			FullScreenEvent fullScreenEvent = (iEvent as FullScreenEvent);
			
			// When the full-screen viewer closes, the 3D view is bound back to this panel's
			// texture, but only while the car panel is open.
			if( fullScreenEvent.action == RALNEZO.Define.FullScreenAction.CarPanelClose && isOpenPanel)
			{
				Define.AbilityPage page =  ( targetContent is RALNEZO.Content.Instance.Vehicle)?
											Define.AbilityPage.GarageVehicle : Define.AbilityPage.GarageVehicle; 	
				
				Update3DView update3DView = Update3DView.Instance();
				update3DView.page = page;
				update3DView.uiTexture = garageRenTex;
				update3DView.once = false;
				update3DView.Execute();
			}
		}
		else if(typeof(GarageButtonEvent) == typeOfEvent)
		{
			GarageButtonEvent garageButtonEvent = iEvent as GarageButtonEvent;
			switch(garageButtonEvent.action)
			{
			// Opening always shows the account's boarded car first, replacing any earlier preview.
			case Define.GarageAction.VehiclePanelOpened:
				isOpenPanel = true;
				MoveForward(true);
				ShowVehicle(RALNEZO.Content.Instance.MyAccount.Inst.vehicle);
				break;
			case Define.GarageAction.PreviewVehicle:
				ShowVehicle(garageButtonEvent.iConent);
				break;
			// ClosePanel clears the render and hides the inventory but, unlike the default branch,
			// does not call MoveForward(false).
			case Define.GarageAction.ClosePanel:
				isOpenPanel = false;
				garageRenTex.mainTexture = null;
				partsInventroy.SetActive(false);
				break;
			case Define.GarageAction.PartsInventroyOpen:
				partsInventroy.SetActive(true);
				break;
			case Define.GarageAction.PartsInventroyClose:
				partsInventroy.SetActive(false);
				break;
			case Define.GarageAction.EquipVehicle:
				// Equipping needs a shown car and refuses the boarded car, compared by stock GID,
				// before any dialog opens; QueryEquip runs only if the user confirms.
				if(null == targetContent)
					return;
				if(RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null)
				{
					RALNEZO.Content.Instance.Vehicle vehicle = targetContent as RALNEZO.Content.Instance.Vehicle;
					if(vehicle.stock.GID == RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.GID)
					{
						Dev.Log.Warning("equipped same vehicle.......");
						return;	
					}					
				}
				
				RALNEZO.Content.Instance.Localize message =
				Localize.POOL.Create("are_you_sure_you_want_to_get_in");
				MessageBox.Open("DC_Mobile", 
					    		message.ToString(),
					   			new System.Action(QueryEquip),
									() => {return;},
					    			MessageBox.Type.Message);
				break;
			// Selling opens a popup for the shown car with useCash off; QuerySellVehicle runs from
			// its yes handler.
			case Define.GarageAction.SellVehicle:
				if(null == targetContent)
					return;
				DCPopup.Optionable optionParam;
				optionParam                = new DCPopup.Optionable();
				optionParam.iContent       = targetContent;
				optionParam.useCash        = false;
				DCPopup.Create
					(Define.Contents.Vehicle,
						new DCModalDialog.YesHandle(QuerySellVehicle),
							optionParam);
				
				break;
			case Define.GarageAction.VehicleSelected:
				if(isOpenPanel)
				{
					ShowVehicle(garageButtonEvent.iConent);
				}
				break;
				// parts
			case Define.GarageAction.PartsSelectOn:
			case Define.GarageAction.PartsSelectOff:
			case Define.GarageAction.EquipParts:
				break;
			// Any other garage action counts as closing: the state is reset, the render is
			// cleared, MoveForward(false) is called and the inventory is hidden.
			default: // close
				isOpenPanel = false;
				garageRenTex.mainTexture = null;
				MoveForward(false);
				partsInventroy.SetActive(false);
				break;
			}
		}
		else if(typeof(ContentChanged) == typeOfEvent)
		{
			ContentChanged contentChanged = iEvent as ContentChanged;
			
			// A boarded-car change only refreshes the lobby ability bar; the car shown in the
			// garage stays the same.
			if(contentChanged.contents == Define.Contents.MainVehicle)
			{
				EquipVehicle(contentChanged.iContent);	
			}
			else if(contentChanged.contents == Define.Contents.VehicleList)
			{
				// After a sale the view falls back to the boarded car, so the sold car is no
				// longer shown.
				if(contentChanged.triggerPacket is ResellCarRes)
				{
					RALNEZO.Content.Instance.Vehicle myVehicle = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
					if(null == myVehicle)
					{
						Evaluation.ASSERT(RALNEZO.Content.Instance.MyAccount.Inst.vehicle, "VehicleBag is Empty....");	
						return;
					}
					else
					{
						ShowVehicle(RALNEZO.Content.Instance.MyAccount.Inst.vehicle);	
					}
				}
			}
			else if(contentChanged.contents == Define.Contents.Item)
			{
				// A parts equip reply redraws the same car so its stats and parts reflect the
				// change.
				if(contentChanged.triggerPacket is RALNEZO.EquipItemRes)
				{
					ShowVehicle(targetContent);
				}
			}
		}
		else if(iEvent is LobbyButtonEvent)
		{
			LobbyButtonEvent event_ = iEvent as LobbyButtonEvent;
			// Leaving for any other lobby page hides the inventory. Opening the garage raises
			// VehiclePanelOpened, which this class also handles, so setup runs through that case.
			if(event_.action != Define.LobbyAction.GarageOpen)
			{
				partsInventroy.SetActive(false);
			}
			else
			{
				// The garage opens on its car page: the list and the boarded car.
				GarageButtonEvent opened = GarageButtonEvent.Instance();
				opened.action = Define.GarageAction.VehiclePanelOpened;
				opened.Execute();
			}
		}
	}
	
	/// <summary>
	/// Sends one content to every garage view in this order: info panel, ability bar, 3D render,
	/// then the parts inventory and the parts page. The inventory gets the content cast to Vehicle,
	/// so any other content type leaves it null.
	/// </summary>
	void ShowVehicle(IContent iContent)
	{
		targetContent				= iContent;
		
		GarageInfoEvent garageInfoEvent	= GarageInfoEvent.Instance();
		garageInfoEvent.page            = Define.AbilityPage.GarageVehicle;
		garageInfoEvent.action          = Define.GarageInfoEvent.CreateVehicle;
		garageInfoEvent.content         = iContent;
		garageInfoEvent.Execute();
		
		UpdateAbilityBar updateAbilityBar = UpdateAbilityBar.Instance();
		
		updateAbilityBar.page       = Define.AbilityPage.GarageVehicle;
		updateAbilityBar.contents   = Define.Contents.Vehicle;
		updateAbilityBar.iContent   = iContent;
		updateAbilityBar.Execute();
		
		Define.AbilityPage page = Define.AbilityPage.GarageVehicle;
		
		Update3DView update3DView = Update3DView.Instance();
		update3DView.page = page;
		update3DView.uiTexture = garageRenTex;
		update3DView.once = false;
		update3DView.Execute();
		
		partsInventroy.Vehicle = targetContent as RALNEZO.Content.Instance.Vehicle;
		partsPage.Open(targetContent);

		// While the tutorial runs, the car page's elements that wait for their car are checked against this one.
		RALNEZO.Content.Instance.Vehicle shown = targetContent as RALNEZO.Content.Instance.Vehicle;
		if(null != shown && false == TutorialManager.Inst.ShutdownTutorial)
		{
			foreach(UITutorialElement element in GetComponentsInChildren<UITutorialElement>())
			{
				if(element.waitCompareData)
					element.CompareData(shown.stock.GID.ToString(), shown.stock.ID, true, null);
			}
		}
	}
	
	/// <summary>
	/// Online, the car is requested from the server by GID. Offline, the account's boarded car is
	/// set at once and a MainVehicle content change is announced.
	/// </summary>
	void QueryEquip()
	{
		RALNEZO.Content.Instance.Vehicle vehicle = targetContent as RALNEZO.Content.Instance.Vehicle;
		if(null == targetContent)
		{
			Dev.Log.Warning("ViewCar QueryEquip return");
			return;
		}
		
		if(GameStartingInfo.onlineMode)
		{
			SelectCarReq req = SelectCarReq.Instance();
			req.gid = vehicle.stock.GID;
			RALNEZO.Network.Proxy.Send(req);
		}
		else
		{
			RALNEZO.Content.Instance.MyAccount.Inst.vehicle = vehicle;
			RALNEZO.Network.Proxy.NotifyContentChanged(Define.Contents.MainVehicle,vehicle,null);
		}
	}
	
	/// <summary>
	/// Ignores its argument and reads the boarded car from the account, then refreshes the lobby's
	/// main-vehicle ability bar.
	/// </summary>
	void EquipVehicle(IContent iContent)
	{
		UpdateAbilityBar updateAbilityBar2 = UpdateAbilityBar.Instance();

		updateAbilityBar2.page       = Define.AbilityPage.LobbyMainVehicle;
		updateAbilityBar2.contents   = Define.Contents.Vehicle;
		updateAbilityBar2.iContent   = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
		updateAbilityBar2.Execute();
	}
	
	/// <summary>
	/// Checks run in order, and each one stops with a message: a car must be shown, it must not be
	/// the boarded car, and the item bag must have room for its physical parts. For example, 3 free
	/// slots and 4 physical parts block the sale.
	/// </summary>
	void QuerySellVehicle()
	{
		RALNEZO.Content.Instance.Vehicle vehicle = targetContent as RALNEZO.Content.Instance.Vehicle;
		if(null == targetContent)
		{
			RALNEZO.Content.Instance.Localize message = 
			Localize.POOL.Create("select_a_vehicle_to_start");
			MessageBox.Open("DC_Mobile", message.ToString(),MessageBox.Type.Message);
			return;
		}
		
		if(vehicle == RALNEZO.Content.Instance.MyAccount.Inst.vehicle)
		{
			RALNEZO.Content.Instance.Vehicle.Stock stock = vehicle.stock;
			RALNEZO.Content.Instance.Localize message = 
			Localize.POOL.Create("you_are_getting_on_the_vehicle");
			message.Set("<CarName>", stock.flyweight.ID);
			MessageBox.Open("DC_Mobile",message.ToString(),
				MessageBox.Type.Message);
			return;
		}
		
		if(RALNEZO.Content.Instance.Bag.Item.Inst.CalcEmptySpace < vehicle.PhysicalPartsCount())
		{
			RALNEZO.Content.Instance.Localize message = 
			Localize.POOL.Create("not_enough_space_in_inventory");
			MessageBox.Open("DC_Mobile",message.ToString(),MessageBox.Type.Message);
			return;
		}
		
		// When the car carries any decoration parts, a second dialog warns first, and Execute runs
		// only through its first button.
		if(0 != vehicle.DecorationPartsCount())
		{
			Dev.Log.Warning("[todo] use LocalizeFly");
			MessageBox.Open("DC_Mobile","All decoration parts will be destroyed.",
				"Ignore","Cancel",
				new System.Action(Execute),
				()=>{return;},MessageBox.Type.Message);
			return;
		}
		Execute();
	}
	
	/// <summary>
	/// Sends the resale request by GID; OnEvent's ResellCarRes branch is what redraws the view
	/// afterward.
	/// </summary>
	void Execute()
	{
		RALNEZO.Content.Instance.Vehicle vehicle = targetContent as RALNEZO.Content.Instance.Vehicle;
		ResellCarReq req = ResellCarReq.Instance();
		req.gid = vehicle.stock.GID;
		RALNEZO.Network.Proxy.Send(req);
	}
	
	public void OpenVehicleFullScreen(GameObject go)
	{
		FullScreenViewer.Create(targetContent);
	}
}
}
