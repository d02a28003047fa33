using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;
using ItemType = global::RALNEZO.Content.Flyweight.Item.Type;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// The player's items (parts, decorations, consumables, materials) keyed by GID. Inst points
	/// at the most recently constructed bag.
	/// </summary>
	public class Item : IInstance
	{
		public static Item Inst;

		private Dictionary<long, Instance.Item> items = new Dictionary<long, Instance.Item>();

		/// <summary>
		/// Inventory slots; the server's value replaces it (Account), expansion items raise it.
		/// </summary>
		public int Capacity { get; set; }

		public Item()
		{
			Inst = this;
			Capacity = Consts.BasicInvenCapacity;
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// Free inventory slots, never below 0. Only items lying in the inventory take a slot:
		/// not those fitted to a car, and not consumables or decorations (paint, decal, light,
		/// booster), which are listed elsewhere (the same filter as PlayerItemList).
		/// </summary>
		public int CalcEmptySpace
		{
			get
			{
				int used = 0;
				foreach (KeyValuePair<long, Instance.Item> pair in this.items)
				{
					if (TakesSlot(pair.Value))
						++used;
				}
				return System.Math.Max(0, this.Capacity - used);
			}
		}

		public void Clear()
		{
			if (this.items.Count == 0)
				return;

			this.items.Clear();
			Dirty();
		}

		/// <summary>
		/// An item already held under the same GID is replaced.
		/// </summary>
		public void Add(Instance.Item item)
		{
			this.items[item.stock.GID] = item;
			Dirty();
		}

		/// <summary>
		/// An unknown GID, or 0, gives null.
		/// </summary>
		public Instance.Item Get(long gid)
		{
			Instance.Item item = null;
			this.items.TryGetValue(gid, out item);
			return item;
		}

		public void Remove(long gid)
		{
			if (this.items.Remove(gid))
				Dirty();
		}

		/// <summary>
		/// The first held item of that table ID with a stack left (a consumable brought into a
		/// race); null when there is none.
		/// </summary>
		public Instance.Item GetExtraItem(string id)
		{
			foreach (KeyValuePair<long, Instance.Item> pair in this.items)
			{
				Instance.Item.Stock stock = pair.Value.stock;
				if (stock.ID == id && stock.stack > 0)
					return pair.Value;
			}
			return null;
		}

		/// <summary>
		/// Removes the items that are used up (stack 0 or less) or unknown to the item table.
		/// A fitted one is taken off its car first.
		/// </summary>
		public void ClearInvalidItems()
		{
			List<long> invalids = new List<long>();
			foreach (KeyValuePair<long, Instance.Item> pair in this.items)
			{
				Instance.Item.Stock stock = pair.Value.stock;
				if (stock.flyweight == null || stock.stack <= 0)
					invalids.Add(pair.Key);
			}

			foreach (long gid in invalids)
			{
				Instance.Item item = this.items[gid];
				if (item.stock.carGID != 0)
					item.Unequip();
				this.items.Remove(gid);
			}

			if (invalids.Count != 0)
				Dirty();
		}

		/// <summary>
		/// Shows the decorations fitted to the car with this GID: one SetDecorationEvent per
		/// paint, decal (shape, then colour), light and booster.
		/// </summary>
		public void Apply(long vehicleGID)
		{
			Apply(this.items.Values, vehicleGID);
		}

		public IEnumerator<Instance.Item> GetEnumerator()
		{
			foreach (KeyValuePair<long, Instance.Item> pair in this.items)
			{
				yield return pair.Value;
			}
		}

		/// <summary>
		/// Apply over any set of items (also MultiPlayerItem's).
		/// </summary>
		internal static void Apply(IEnumerable<Instance.Item> items, long vehicleGID)
		{
			foreach (Instance.Item item in items)
			{
				Instance.Item.Stock stock = item.stock;
				if (stock.carGID != vehicleGID || stock.flyweight == null)
					continue;

				switch (stock.flyweight.type)
				{
				case ItemType.Paint:
					SendDecoration(vehicleGID, Define.SetDecorationAction.CarPaint, stock.ID);
					break;
				case ItemType.Decal:
					SendDecoration(vehicleGID, Define.SetDecorationAction.CarDecal, stock.ID);
					SendDecoration(vehicleGID, Define.SetDecorationAction.CarDecalColor, stock.ID);
					break;
				case ItemType.Light:
					SendDecoration(vehicleGID, Define.SetDecorationAction.CarLight, stock.ID);
					break;
				case ItemType.Booster:
					SendDecoration(vehicleGID, Define.SetDecorationAction.CarMuffler, stock.ID);
					break;
				}
			}
		}

		static void SendDecoration(long vehicleGID, Define.SetDecorationAction action, string itemID)
		{
			SetDecorationEvent evt = SetDecorationEvent.Instance();
			evt.vehicleGID = vehicleGID;
			evt.action = action;
			switch (action)
			{
			case Define.SetDecorationAction.CarPaint:
				evt.attribPaint = Flyweight.TableLoaderSingle<Flyweight.ItemAttrib.PaintPool>.Inst.Get(itemID);
				break;
			case Define.SetDecorationAction.CarDecal:
			case Define.SetDecorationAction.CarDecalColor:
				evt.attribDecal = Flyweight.TableLoaderSingle<Flyweight.ItemAttrib.DecalPool>.Inst.Get(itemID);
				break;
			case Define.SetDecorationAction.CarLight:
				evt.attribLight = Flyweight.TableLoaderSingle<Flyweight.ItemAttrib.LightPool>.Inst.Get(itemID);
				break;
			case Define.SetDecorationAction.CarMuffler:
				evt.attribBoost = Flyweight.TableLoaderSingle<Flyweight.ItemAttrib.BoosterPool>.Inst.Get(itemID);
				break;
			}
			evt.Execute();
		}

		static bool TakesSlot(Instance.Item item)
		{
			Instance.Item.Stock stock = item.stock;
			if (stock.carGID != 0)
				return false;
			if (stock.flyweight == null)
				return true;

			switch (stock.flyweight.type)
			{
			case ItemType.UseItem:
			case ItemType.Light:
			case ItemType.Paint:
			case ItemType.Decal:
			case ItemType.Booster:
				return false;
			default:
				return true;
			}
		}
	}
}
