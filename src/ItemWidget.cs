/*
 * Displays one shop product or owned item as an icon with an optional count label, and reports
 * clicks as a trade selection. Open uses the content's runtime type to decide where the icon and
 * count come from. OnClick publishes a TradeEvent carrying the widget's page, so only lists for
 * that page react. Sorting is a comparator the item grids use to order these widgets by the item
 * type and ID behind each one.
 */
using RALNEZO;
using UnityEngine;

using RALNEZO.Content;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Instance;

namespace RALNEZO
{
public class ItemWidget : DCWidget
{
	/// <summary>
	/// Optional; every access below is null-checked, so the widget works without a count label.
	/// </summary>
	public UILabel 				itemCount;
	public Define.AbilityPage 	page;


	protected override void _Awake()
	{
		if(null != itemCount)
			itemCount.enabled = true;
	}


	protected override void _OnDestroy()
	{
		if(null != itemCount)
		{
			itemCount = null;
		}
	}
	
	public override void Init()
	{
		base.Init();
		if(null != itemCount)	itemCount.text = string.Empty;
	}
	
	public override void Open(IContent icontent)
	{
		iContent	= icontent;
		// With no content the widget returns before activating, so its icon and count keep their
		// earlier values.
		if(iContent == null) return;
		gameObject.SetActive(true);

		
		Shop product = icontent as Shop;
		if(null == product)
		{
			Content.Instance.Item item = icontent as Content.Instance.Item;
			Evaluation.ASSERT(item);
			icon.spriteName = item.stock.flyweight.IconImage;
			if(null != itemCount)	itemCount.text = item.stock.stack.ToString();
		}
		else
		{
			icon.spriteName = product.ItemIamge;
			if(null != itemCount)	itemCount.text = product.ItemCount.ToString();
		}
	}

	public void OnClick()
	{
		if(iContent == null) return;
		
		TradeEvent evt = TradeEvent.Instance();
		evt.page 		= page;
		evt.action 		= Define.TradeAction.Select;
		evt.iContent 	= iContent;
		evt.Execute();
	}

	public static int Sorting(Transform A, Transform B)
	{
		ItemWidget wa = A.GetComponent<ItemWidget>();
		ItemWidget wb = B.GetComponent<ItemWidget>();
		
		if(wa.IContent != null && wb.IContent != null)
		{
			Content.Flyweight.Item ia,ib;
			if(wa.IContent is Shop)
			{
				Shop s 	= wa.IContent as Shop;
				ia 		= s.Product;
				s 		= wb.IContent as Shop;
				ib 		= s.Product;
			}
			else
			if(wa.IContent is Content.Instance.Item)
			{				
				Content.Instance.Item item 	= wa.IContent as Content.Instance.Item;
				Evaluation.ASSERT(item);
				Content.Instance.Item.Stock stock 	= item.stock;
				ia 									= stock.flyweight;
				item = wb.IContent as Content.Instance.Item;
				Evaluation.ASSERT(item);
				stock 								= item.stock;
				ib 									= stock.flyweight;
			}
			else
			{
				Evaluation.ASSERT(false, "Unknown Item....");
				return 1;
			}
			
			try
			{				
				
				// Normal items come first: Normal against Boost gives -1, and Boost against Normal
				// gives 1. Otherwise a lower type value sorts first, and equal types fall through
				// to the ID comparison.
				if(ia.type == Content.Flyweight.Item.Type.Normal 
					&& ib.type != Content.Flyweight.Item.Type.Normal)		return -1;
				if(ia.type != Content.Flyweight.Item.Type.Normal 
					&& ib.type == Content.Flyweight.Item.Type.Normal) 		return 1;


				if(ia.type < ib.type) 
				{
					if(ia.Class < ib.Class) return -1;
					else if(ia.Class > ib.Class) return -1;
					else
					if(ia.Class == ib.Class) return -1;
				}
				else
				if(ia.type > ib.type) 
				{
					if(ia.Class > ib.Class) return 1;
					else if(ia.Class < ib.Class) return 1;
					else
					if(ia.Class == ib.Class) return 1;
				}
			}
			catch
			{
				// A failure while reading the types is reported and treated as A after B.
				Evaluation.ASSERT(false, "Unknown ItemType! [ " + wa.name + ", " + wb.name + " ]");
				return 1;
			}

			return ia.ID.CompareTo(ib.ID);
		}
		else
		if(wa.IContent != null && wb.IContent == null)
		{
			// Widgets without content sort after those with content, and two empty ones return 1.
			return -1;
		}
		else
		if(wa.IContent == null && wb.IContent != null)
		{
			return 1;
		}

		return 1;
	}
}
	
} // end of namespace
