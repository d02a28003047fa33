/*
 * Provides the shared list behaviour for item shop panels: a scroll grid of ItemWidgets with sort
 * toggles that filter them by item type. Unity lifecycle messages are forwarded to virtual hooks
 * that subclasses override, and Awake wires the toggle clicks before calling _Awake. Each sort
 * handler first runs the optional initItemDesc callback and marks its toggle. It then records the
 * filter type, sets which widgets in widgetBuffer are active and re-lays the grid with
 * ItemWidget.Sorting.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;

namespace RALNEZO
{

public class ShopItemBase : MonoBehaviour
{
	public enum SortTypes
	{
		ALL,
		Parts,
		Manufacture,
		Etc
	}

	public UIToggle					sortAll;
	public UIToggle					sortParts;
	public UIToggle					sortEtc;

	public UIScrollView				scroll;
	public UIGrid					grid;
	public GameObject 				prefab;

	protected ItemWidget 			selectTarget;
	protected SortTypes				type;

	/// <summary>
	/// Filled by subclasses; this is the set FilterByType shows or hides.
	/// </summary>
	protected List<ItemWidget> 		widgetBuffer = new List<ItemWidget>();


	protected delegate void InitItemInfo();
	/// <summary>
	/// Optional callback run at the start of every sort handler, for subclasses to reset their
	/// selection; when null it is skipped.
	/// </summary>
	protected InitItemInfo initItemDesc;


	virtual protected void _Awake()					{}
	virtual protected void _OnEnable() 				{}
	virtual protected void _Start() 				{}
	virtual protected void _OnDisable()				{}
	virtual protected void _OnDestroy()				{}


	// Life Cycle
	private void Awake()
	{
		Evaluation.ASSERT(sortAll);
		Evaluation.ASSERT(sortParts);
		Evaluation.ASSERT(sortEtc);
		Evaluation.ASSERT(scroll);
		Evaluation.ASSERT(grid);
		Evaluation.ASSERT(prefab);

		UIEventListener.Get(sortAll.gameObject).onClick 	+= SortByAll;
		UIEventListener.Get(sortParts.gameObject).onClick 	+= SortByParts;
		UIEventListener.Get(sortEtc.gameObject).onClick 	+= SortByEtc;

		// Runs after the asserts and click subscriptions, so subclass setup can rely on the
		// assigned fields.
		_Awake();
	}


	private void Start()
	{
		_Start();
	}


	void OnEnable()
	{
		_OnEnable();
	}


	void OnDisable()
	{
		_OnDisable();
	}


	/// <summary>
	/// The subclass hook runs before the handlers are removed and references cleared, so it can
	/// still use the grid and toggles.
	/// </summary>
	private void OnDestroy()
	{
		// 리스트 버튼 제거
		_OnDestroy();

		UIEventListener.Get(sortAll.gameObject).onClick 	-= SortByAll;
		UIEventListener.Get(sortParts.gameObject).onClick 	-= SortByParts;
		UIEventListener.Get(sortEtc.gameObject).onClick 	-= SortByEtc;

		// Release
		grid 			= null;
		scroll 			= null;
		selectTarget 	= null;
	}


	/// <summary>
	/// Forces an immediate layout ordered by ItemWidget.Sorting, then returns the scroll view to
	/// its start.
	/// </summary>
	public virtual void Reposition()
	{
		grid.repositionNow = true;
		grid.Reposition(ItemWidget.Sorting);
		scroll.ResetPosition();
	}

	public virtual void Initialize()
	{}

	public virtual void DestroyWidget()
	{}


	public void SortByAll(GameObject go)
	{
		if(null != initItemDesc)
			initItemDesc();

		sortAll.value 		= true;

		type				= SortTypes.ALL;
		grid.sorted 		= true;
		grid.sortFun 		= ItemWidget.Sorting;
		FilterByType();
		Reposition();
	}


	public void SortByParts(GameObject go)
	{
		if(null != initItemDesc)
			initItemDesc();

		sortParts.value 	= true;

		type				= SortTypes.Parts;
		grid.sorted 		= true;
		grid.sortFun 		= ItemWidget.Sorting;
		FilterByType();
		Reposition();
	}


	/// <summary>
	/// The base ManufFilter does nothing, so widgets keep their current visibility unless a
	/// subclass overrides it.
	/// </summary>
	public void SortByManuf(GameObject go)
	{
		if(null != initItemDesc)
			initItemDesc();


		type				= SortTypes.Manufacture;
		grid.sorted 		= true;
		grid.sortFun 		= ItemWidget.Sorting;
		FilterByType();
		Reposition();
	}


	public void SortByEtc(GameObject go)
	{
		if(null != initItemDesc)
			initItemDesc();

		sortEtc.value 		= true;

		type				= SortTypes.Etc;
		grid.sorted 		= true;
		grid.sortFun 		= ItemWidget.Sorting;
		FilterByType();
		Reposition();
	}

	protected virtual void FilterByType()
	{
		foreach(ItemWidget widget in widgetBuffer)
		{
			switch(type)
			{
			// ALL shows every widget, including those hidden by an earlier filter.
			case SortTypes.ALL:			widget.SetActive(true);	break;
			case SortTypes.Parts:		PartsFilter(widget);	break;
			case SortTypes.Manufacture:	ManufFilter(widget);	break;
			case SortTypes.Etc:			EtcFilter(widget);		break;

			}
		}
	}

	/// <summary>
	/// Shows only items whose type is Accel, Boost, Speed or Crash, read from the shop product or
	/// from the owned item's flyweight. A shop product of type Lucky, or content of another kind,
	/// is hidden.
	/// </summary>
	protected virtual void PartsFilter(ItemWidget widget)
	{
		if(widget.IContent is Content.Flyweight.Shop)
		{
			Content.Flyweight.Shop product = widget.IContent as Content.Flyweight.Shop;

			if(null == product)
			{
				widget.SetActive(false);
			}
			else if(product.Product.type == Content.Flyweight.Item.Type.Accel ||
					product.Product.type == Content.Flyweight.Item.Type.Boost ||
					product.Product.type == Content.Flyweight.Item.Type.Speed ||
					product.Product.type == Content.Flyweight.Item.Type.Crash)
			{
				widget.SetActive(true);
			}
			else
				widget.SetActive(false);
		}
		else if(widget.IContent is Content.Instance.Item)
		{
			Content.Instance.Item item = widget.IContent as Content.Instance.Item;
			Content.Flyweight.Item flyweight = item.stock.flyweight;

			if(null == item)
			{
				widget.SetActive(false);
			}
			else if(flyweight.type == Content.Flyweight.Item.Type.Accel ||
					flyweight.type == Content.Flyweight.Item.Type.Boost ||
					flyweight.type == Content.Flyweight.Item.Type.Speed ||
					flyweight.type == Content.Flyweight.Item.Type.Crash)
			{
				widget.SetActive(true);
			}
			else
			{
				widget.SetActive(false);
			}
		}
		else
		{
			widget.SetActive(false);
		}
	}


	protected virtual void ManufFilter(ItemWidget widget)
	{}

	/// <summary>
	/// Same scheme as PartsFilter but shows Normal and Lucky items, so Accel, Boost, Speed and
	/// Crash are hidden here.
	/// </summary>
	protected virtual void EtcFilter(ItemWidget widget)
	{
		if(widget.IContent is Content.Flyweight.Shop)
		{
			Content.Flyweight.Shop product = widget.IContent as Content.Flyweight.Shop;

			if(null == product)
			{
				widget.SetActive(false);
			}
			else if(product.Product.type == Content.Flyweight.Item.Type.Normal ||
					product.Product.type == Content.Flyweight.Item.Type.Lucky)
			{
				widget.SetActive(true);
			}
			else
				widget.SetActive(false);
		}
		else if(widget.IContent is Content.Instance.Item)
		{
			Content.Instance.Item item = widget.IContent as Content.Instance.Item;
			Content.Flyweight.Item flyweight = item.stock.flyweight;

			if(null == item)
			{
				widget.SetActive(false);
			}
			else if(flyweight.type == Content.Flyweight.Item.Type.Normal ||
					flyweight.type == Content.Flyweight.Item.Type.Lucky)
			{
				widget.SetActive(true);
			}
			else
			{
				widget.SetActive(false);
			}
		}
		else
		{
			widget.SetActive(false);
		}
	}

} // end of public class ShopItemBase : MonoBehaviour

} // end of namespace
