/*
 * Shows the parts equipped on one car in a fixed array of 12 slots, indexed by each slot's slot
 * value, plus two set-effect labels. The array is filled from the child slots on every enable and
 * cleared on disable. Open resets the slots, points each slot at the car, and puts every bag item
 * whose carGID equals the car's GID into the slot at its carSlot.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class GaragePartsPage : MonoBehaviour
{
	public UILabel firstRowSetAbility;
	public UILabel secondRowSetAbility;
	Color setAbilityColor = Color.white;
	
	GaragePartsSlot[] equipSlot = new GaragePartsSlot[12];
	
	public bool IsActive
	{
		get { return gameObject.activeSelf; } 
	}
	
	void Awake()
	{
		Evaluation.ASSERT(firstRowSetAbility);
		Evaluation.ASSERT(secondRowSetAbility);
		
		// Keeps the label's own colour so that a set can restore it after the None state turned
		// the label gray.
		setAbilityColor = firstRowSetAbility.color;
	}
	
	void OnEnable()
	{
		var slots = GetComponentsInChildren<GaragePartsSlot>();
		// Each child slot's slot value must be unique and below 12; otherwise a slot is
		// overwritten or the index is out of range.
		Evaluation.ASSERT(slots.Length == equipSlot.Length);
		
		foreach(var s in slots)
		{
			var index = (int)s.slot;
			equipSlot[index] = s;
		}
	}
	
	void OnDisable()
	{
		SlotClear();
	}
	
	void OnDestroy()
	{
		equipSlot = null;
	}
	
	public void Open(IContent iContent)
	{
		if(null == iContent)
			return;
		RALNEZO.Content.Instance.Vehicle vehicle = iContent as RALNEZO.Content.Instance.Vehicle;
		Evaluation.ASSERT(vehicle);
		
		var itemBag = RALNEZO.Content.Instance.Bag.Item.Inst;
		if(null == itemBag)
			return;

		SlotClear();
		
		foreach(var slot in equipSlot)
		{
			slot.Vehicle = vehicle; 
		}
		
		foreach(RALNEZO.Content.Instance.Item parts in itemBag)
		{
			var partsStock = parts.stock;
			if(partsStock.carGID == 0)
				continue;
			if(partsStock.carGID != vehicle.stock.GID)
				continue;
				
			equipSlot[parts.stock.carSlot].Init(parts);
		}
		
		// Update information
		UpdateSetInfo(vehicle);
	}
	
	void UpdateSetInfo(RALNEZO.Content.Instance.Vehicle vehicle)
	{
		// Each row is decided on its own: either its set option, or "Set Effect - None" in gray.
		ItemSet firstSetParts = vehicle.stock.firstPartsSetFly;
		if(null == firstSetParts)
		{
			firstRowSetAbility.text = "Set Effect - None";
			firstRowSetAbility.color = Color.gray; 
		}
		else
		{
			firstRowSetAbility.text = firstSetParts.Option.Value.ToString();
			firstRowSetAbility.color = setAbilityColor;
		}
		
		ItemSet secondSetParts = vehicle.stock.secondPartsSetFly;
		if(null == secondSetParts)
		{
			secondRowSetAbility.text = "Set Effect - None";
			secondRowSetAbility.color = Color.gray; 
		}
		else
		{
			secondRowSetAbility.text = secondSetParts.Option.Value.ToString();
			secondRowSetAbility.color = setAbilityColor;
		}
	}
	
	/// <summary>
	/// invalid가 되지 않은 모든 Slot을 초기화한다.
	/// </summary>
	public void SlotClear()
	{
		foreach(var slot in equipSlot)
		{
			if(null != slot)
				slot.Init();
		}
		firstRowSetAbility.text = string.Empty;
		secondRowSetAbility.text = string.Empty;
	}
	
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
}
