/*
 * Makes a parts widget draggable in the garage. Starting a drag raises PartsSelectOn with its
 * content, and ending one raises PartsSelectOff, which the inventory uses to highlight the part. A
 * drop on an equip slot or on the inventory hands the content to that container, clears this
 * widget, and reopens it with whatever content comes back.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class GarageDragParts : DragWidget
{
	
	protected override void Awake()
	{
        base.Awake();
		SortFunc = GaragePartsWidget.SortByParts;
	}

	protected override void OnDragDropStart ()
	{
        // While DragStop is set, neither the reposition nor the event happens.
        if(DragStop)
            return;
	    Reposition();
		
		GarageButtonEvent garageButtonEvent	= GarageButtonEvent.Instance();
		garageButtonEvent.action			= Define.GarageAction.PartsSelectOn;
        garageButtonEvent.iConent           = iContent;
        garageButtonEvent.Execute();
	}
	
	protected override void OnDragDropEnd ()
	{
	    if(DragStop)
            return;
	    Reposition();
		GarageButtonEvent garageButtonEvent	= GarageButtonEvent.Instance();
		garageButtonEvent.action			= Define.GarageAction.PartsSelectOff;
        garageButtonEvent.iConent           = null;
        garageButtonEvent.Execute();
	}
	
	/// <summary>
	/// When a container returns null it has taken the part, so the widget stays empty after Init.
	/// </summary>
	protected override void OnContainer(DragContainerBase targetContainer)
    {
        IContent iContent = this.iContent;
        
        #region Slot up
        if(targetContainer is GaragePartsSlot)
		{
			GaragePartsSlot gridObj = (targetContainer as GaragePartsSlot);
            iContent = gridObj.Open(this.iContent);
            Init();
            if(null != iContent)
                Open(iContent);
		}
		#endregion
		#region inven up
		else if(targetContainer is GaragePartsInven)
		{
			
			GaragePartsInven gridObj = (targetContainer as GaragePartsInven);
			iContent = gridObj.OnDropParts(this.iContent);
			Init();
			if(null != iContent)
				Open(iContent);
            
            // process
            GaragePartsSlot equipPartsSlot = 
                NGUITools.FindInParents<GaragePartsSlot>(mParent);
            if(null != equipPartsSlot)
            {
                equipPartsSlot.Init();
            }
		}
		#endregion
    }
}
}
