/*
 * Shows the grid of unequipped parts for the car shown in the garage, reusing a pool of widgets.
 * emptySlots holds free widgets, and partsDic maps each shown part's GID to its widget. The grid
 * is fully rebuilt (UpdatePartInven, then Refresh) when the inventory opens or a car is sold;
 * EquipItemRes replies add or remove single widgets. Dropping an equipped part here only sends an
 * unequip request, and the grid changes when the reply arrives. Selection follows drag events and
 * fills the name and stat labels.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;

namespace RALNEZO
{
public class GaragePartsInven : DragContainerBase , EventManager.IHandler
{
	public delegate void EndRefresh();
	
	public GameObject prefab;
	public UIScrollView scroll;
	public UIGrid grid;
	public UILabel partsName;
	public UILabel partsDesc;
	public UILabel partsCount;
	
	/// <summary>
	/// This many widgets are built in Awake; Create adds more when the pool runs out, and no widget
	/// is destroyed here.
	/// </summary>
	int slotCount = 24;
	
	
	/// <summary>
	/// Keys are part GIDs; Add throws on a duplicate, so a GID must be absent before a widget is
	/// mapped to it.
	/// </summary>
	Dictionary<long, GaragePartsWidget> partsDic = new Dictionary<long, GaragePartsWidget>();
	Queue<GaragePartsWidget> emptySlots  = new  Queue<GaragePartsWidget>();
	
	GaragePartsWidget selectContianer = null;
	
	public RALNEZO.Content.Instance.Vehicle Vehicle { get; set; }
	
	public EndRefresh onEndRefresh;
	// Use this for initialization
	void Awake() 
	{
		Evaluation.ASSERT(prefab);
		Evaluation.ASSERT(scroll);
		Evaluation.ASSERT(grid);
		Evaluation.ASSERT(partsName);
		Evaluation.ASSERT(partsDesc);
		Evaluation.ASSERT(partsCount);
		
		for(int i=0;i<slotCount;++i)
		{
			var inst = Create();
			inst.gameObject.name = "container";
			emptySlots.Enqueue(inst);
		}
		
		partsName.text = string.Empty;
		partsDesc.text = string.Empty;
		
		GarageButtonEvent.Register(this);
		ContentChanged.Register(this);
		
		// The prefab is hidden once the pool is built, which is why Create activates each clone
		// itself.
		prefab.SetActive(false);
		
		SetActive(false);
	}
	
	void OnDestroy()
	{
		GarageButtonEvent.Unregister(this);
		ContentChanged.Unregister(this);
		
		prefab = null;
		grid = null;
		scroll = null;
	}
	
	public void OnEvent(IEvent iEvent) 
	{
		if(iEvent is GarageButtonEvent)
		{
			GarageButtonEvent gbEvent = (iEvent as GarageButtonEvent);
			switch(gbEvent.action)
			{
			case Define.GarageAction.PartsSelectOn:
				SelectParts(gbEvent.iConent);
				break;
			// Closing the inventory also drops the selection.
			case Define.GarageAction.PartsInventroyClose:
			case Define.GarageAction.PartsSelectOff:
				SelectPartsOff();
				break;
			case Define.GarageAction.PartsInventroyOpen:
				UpdatePartInven();
				Refresh();
				break;
			// EquipParts frees the part's widget back to the pool at once, then OnDropParts
			// decides whether an unequip request is needed.
			case Define.GarageAction.EquipParts:
				RALNEZO.Content.Instance.Item parts = gbEvent.iConent as  RALNEZO.Content.Instance.Item;
				if(null != parts)
				{
					GaragePartsWidget instance;
					if(partsDic.TryGetValue(parts.stock.GID, out instance))
					{
		                instance.Init();
						partsDic.Remove(parts.stock.GID);
						emptySlots.Enqueue(instance);
		                this.SelectPartsOff();
					}
				}
	            OnDropParts(parts);
				break;
			}
		}
		else if(iEvent is ContentChanged)
		{
			ContentChanged contentChanged = iEvent as ContentChanged;
			
			// Equip replies are handled per item, and only when they concern items.
			if(contentChanged.triggerPacket is RALNEZO.EquipItemRes)
			{
				if(contentChanged.contents != Define.Contents.Item)
					return;
				var parts = contentChanged.iContent as RALNEZO.Content.Instance.Item;
				EquipOnOff(parts);
			}
			else if(contentChanged.triggerPacket is RALNEZO.ResellCarRes)
			{
				if(contentChanged.contents != Define.Contents.VehicleList)
					return;
				UpdatePartInven();
				Refresh();
			}
		}
	}
	
	void EquipOnOff(RALNEZO.Content.Instance.Item parts)
	{
		GaragePartsWidget instance;
		// A part returned from a car has carGID 0 and takes a pooled widget, or a new one when the
		// pool is empty, and the ability bar is refreshed for Vehicle. Otherwise the part's widget
		// is cleared and its entry removed.
		if(parts.stock.carGID == 0)
		{
			if(emptySlots.Count == 0)
			{
				instance = Create();
			}
			else
			{
				instance = emptySlots.Dequeue();   
			}
			instance.Set(parts);
            partsDic.Add(parts.stock.GID, instance);

            UpdateAbilityBar updateAbilityBar = UpdateAbilityBar.Instance();

            updateAbilityBar.page       = Define.AbilityPage.GarageVehicle;
            updateAbilityBar.contents   = Define.Contents.Vehicle;
            updateAbilityBar.iContent   = Vehicle;
            updateAbilityBar.Execute();
            
		}
		else if(partsDic.TryGetValue(parts.stock.GID, out instance))
		{
            instance.Init();
            partsDic.Remove(parts.stock.GID);
		}
		// Only sounds with the Passive trigger play, so the feedback comes from code for both
		// adding and removing.
		var playSounds = gameObject.GetComponents<UIPlaySound>();
		foreach(var p in playSounds)
    	{
    		if(p.trigger == UIPlaySound.Trigger.Passive)
    			p.Play();
    	}
    	Refresh();
	}
	/// <summary>
	/// Only a part already in the grid replaces the selection. For anything else, the previous
	/// selection, if there is one, is highlighted again and its labels refilled.
	/// </summary>
	void SelectParts(IContent content)
	{
		RALNEZO.Content.Instance.Item parts = content as RALNEZO.Content.Instance.Item;
		if(null != parts)
		{
			GaragePartsWidget instance = null;
			if(partsDic.TryGetValue(parts.stock.GID, out instance))
			{
				SelectPartsOff();
				selectContianer = instance;
			}
		}
		if(null != selectContianer)
		{
			selectContianer.IsSelect = true;
			RALNEZO.Content.Instance.Item sparts = selectContianer.draggableWidget.IContent  as RALNEZO.Content.Instance.Item;
			if(null != sparts)
			{
				partsName.text = sparts.stock.flyweight.Name;
                RALNEZO.Content.Flyweight.Item itemFlyweigt = sparts.stock.flyweight;
                string desc = ShowPartsDesc(itemFlyweigt);
                partsDesc.text = desc;
			}
		}
	}
	
	void SelectPartsOff()
	{
		if(null == selectContianer)
			return;
		selectContianer.IsSelect = false;
		partsName.text = string.Empty;
		partsDesc.text = string.Empty;
		
		selectContianer = null;
	}
	
	/// <summary>
	/// Rebuilds from the whole item bag: every widget goes back to the pool, and then only
	/// unequipped items whose type is not one of the six skipped types get a widget.
	/// </summary>
	void UpdatePartInven()
	{
		Clear();
		
		var items = RALNEZO.Content.Instance.Bag.Item.Inst; 
		foreach(RALNEZO.Content.Instance.Item parts in items)
		{
            var stock = parts.stock;
            var fly = stock.flyweight;
			if(stock.carGID != 0)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.Normal)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.Booster)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.Light)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.Decal)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.Paint)
				continue;
			if(fly.type == RALNEZO.Content.Flyweight.Item.Type.UseItem)
				continue;
			GaragePartsWidget slot = null;
			if(emptySlots.Count == 0)
			{
				slot = Create();
				slot.gameObject.name = "container";
				slot.Set(parts);  
				partsDic.Add(parts.stock.GID, slot);
			}
			else
			{
				slot = emptySlots.Dequeue();
				slot.Set(parts);
				partsDic.Add(parts.stock.GID, slot);
			}
			// While the tutorial is unfinished, each shown widget is matched against tutorial data
			// with the grid as context, and tutorial elements on unused pool widgets are removed.
			if(!Singleton<TutorialProcess>.Inst.IsFinish)
			{
				UITutorialElement tutorialButton = slot.gameObject.GetComponent<UITutorialElement>();
				if(null != tutorialButton)
				{
					tutorialButton.CompareData(parts.stock.GID.ToString(),parts.stock.ID,true,grid);
				}
			}
		}
		
		if(!Singleton<TutorialProcess>.Inst.IsFinish)
		{
			foreach(GaragePartsWidget widget in emptySlots)
			{
				UITutorialElement tutorialButton = widget.gameObject.GetComponent<UITutorialElement>();
				if(null != tutorialButton)
				{
					tutorialButton.RemoveElement();
				}
			}
		}
	}
	
	/// <summary>
	/// The collider is sized to one grid cell so the whole cell takes input; a 100 by 80 cell gives
	/// a box of 100 by 80 by 0.
	/// </summary>
	GaragePartsWidget Create()
	{
		GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
		Evaluation.ASSERT(go);
		
		go.SetActive(true);
		
		BoxCollider cid = go.GetComponent<BoxCollider>();
		Vector3 size = new Vector3(grid.cellWidth, grid.cellHeight, 0);
		cid.size = size;
		
		var gpw = go.GetComponent<GaragePartsWidget>();
		Evaluation.ASSERT(gpw);
		gpw.Init();
		return gpw;
	}
	
	/// <summary>
	/// The map is cleared only after the loop, because changing a Dictionary while enumerating it
	/// throws.
	/// </summary>
	void Clear()
	{
		foreach(KeyValuePair<long, GaragePartsWidget> pair in partsDic)
		{
			var slot = pair.Value;
			slot.Init();   
			emptySlots.Enqueue(slot);
		}
		partsDic.Clear();
	}
	                   
	/// <summary>
	/// Sorts and lays out the grid with the widget comparer, rewinds the scroll view and shows the
	/// count (5 shown parts give "( 5 )"); onEndRefresh runs last.
	/// </summary>
	void Refresh()
	{
		grid.sorted = true;
        grid.repositionNow = true;
        grid.sortFun = GaragePartsWidget.SortByParts;
        grid.Reposition();
    
        scroll.ResetPosition();
        partsCount.text = string.Format("( {0} )", partsDic.Count);
        if(onEndRefresh != null)
    		onEndRefresh();
	}
	
	/// <summary>
	/// Returns the content the dragged widget should keep. It returns null only after an unequip
	/// request has been sent for an equipped part. A part already in the grid or an unequipped part
	/// comes back unchanged, and a non-item also clears the selection.
	/// </summary>
	public IContent OnDropParts(IContent iContent)
	{
		RALNEZO.Content.Instance.Item parts = iContent as RALNEZO.Content.Instance.Item;
		
		if(null == parts)
		{
			SelectPartsOff();
			return iContent;
		}
		
		GaragePartsWidget instance;
		if(partsDic.TryGetValue(parts.stock.GID, out instance))
		{
			return iContent;
		}
		else if(parts.stock.carGID != 0)
		{ 
			if(ReqUnequipParts(parts))
				return null;
			return iContent;
		}
		
		return iContent;
	}
	
	/// <summary>
	/// Without a car set by ShowVehicle, nothing is sent and false is returned, so the drop is
	/// refused.
	/// </summary>
	bool ReqUnequipParts(RALNEZO.Content.Instance.Item parts)
	{
		if(null == Vehicle)
			return false;
		
		RALNEZO.EquipItemReq req = RALNEZO.EquipItemReq.Instance();
		
		req.gid = parts.stock.GID;
		req.cargid = 0;
		req.carslot = 0; // always 0 because unequip
		RALNEZO.Network.Proxy.Send(req);
		return true;
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}
	
	/// <summary>
	/// Builds one "Name + value " piece for each non-zero stat in the order speed, accel, crash,
	/// boost; speed 5 and boost 2 give "Speed + 5 Boost + 2 ". A null flyweight gives an empty
	/// string.
	/// </summary>
	string ShowPartsDesc(RALNEZO.Content.Flyweight.Item flyweight)
	{
		string descString = string.Empty;
		if(null == flyweight)
			return descString;
		
		RALNEZO.Status stat = flyweight.Stat;
		var speedString = stat.speedAbstract == 0 ?  string.Empty: string.Format("Speed + {0} ",flyweight.Stat.speedAbstract);
		var accelString = stat.accelAbstract == 0 ?  string.Empty: string.Format("Accel + {0} ",flyweight.Stat.accelAbstract);
		var crashString = stat.crashAbstract == 0 ?  string.Empty: string.Format("Crash + {0} ",flyweight.Stat.crashAbstract);
		var boostString = stat.boostAbstract == 0 ?  string.Empty: string.Format("Boost + {0} ",flyweight.Stat.boostAbstract);
		descString = speedString + accelString + crashString + boostString;
		return descString;
	}
}
}
