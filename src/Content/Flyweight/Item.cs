/*
 * Loads item definitions from the Table/Server/Item table into a singleton pool keyed by item id,
 * then links each item to its extra data. ItemPool.Awake registers the table and hands DoLoad two
 * callbacks. For each row, Item.Load reads plain fields and raw strings, and folds the item's
 * stats into the pool-wide maximum. The Link pass then resolves those raw strings: per-type
 * attributes from the Booster, Decal, Light and Paint pools, the item set from ItemSetPool, the
 * option value, and the localized name. The Link pass therefore depends on those pools already
 * holding their rows when it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight {
	public class Item : IFlyweight {
		/// <summary>
		/// Base for per-type extra item data. Subclasses fill id in their own Load, and Item.Link
		/// stores the instance that matches the item's type.
		/// </summary>
		public class AttributeEx {
			protected string		id;
			public string ID		{ get { return id; } }
		}

		/// <summary>
		/// Normal is pinned to 99, so the other members count up from Expand = 0. For example,
		/// Paint is 1, Booster is 3 and Lucky is 10.
		/// </summary>
		public enum Type {
			Normal	=	99,

			Expand	=	0,
			Paint,
			Decal,
			Booster,
			Light,

			Speed,
			Accel,
			Crash,
			Boost,
			UseItem,
			Lucky
		}

		protected string name;
		protected Type _type;
		protected string desc;
		protected bool support;
		protected int classs;
		protected int stackable;
		protected Status stat;
		protected Option.Value? option;
		protected ItemSet itemSetFly;
		protected int reqlevel;
		protected int sellPrice;
		protected AttributeEx _attbEx;
		protected string iconImage;
		/// <summary>
		/// Raw column strings held only between Load and Link. Link resolves them and then sets
		/// them to null.
		/// </summary>
		protected string setItemTmp;
		protected string optionTmp;
		public string Name { get { return name; } }
		public Type type { get { return _type; } set {_type = value; } }
		public string Desc { get { return desc; } }
		public bool Support { get { return support; } }
		public int Class { get { return classs; } }
		public int Stackable { get { return stackable; } }
		public Status Stat { get { return stat; } }
		public Option.Value? Option { get { return option; } }
		public ItemSet ItemSetFly { get { return itemSetFly; } }
		public int Reqlevel { get { return reqlevel; } }
		public int SellPrice { get { return sellPrice; } }
		public AttributeEx attbEx { get { return _attbEx; } }
		public string IconImage { get { return iconImage; } }

		public override void Dispose() {
		}


		// Pool assessor
		public static ItemPool POOL { get { return ItemPool.Inst; } }

		/// <summary>
		/// Reads one CSV row into a fresh Status and plain fields. The four stat columns share one
		/// reused int. The type text is converted after the other reads, and the set and option
		/// strings stay raw until Link.
		/// </summary>
		public void Load(CSVRow row) {
			stat = new Status ();
			row.Get ("id", out id);
			row.Get ("name", out name);
			string type;
			row.Get ("type", out type);
			row.Get ("support", out support);
			row.Get ("option", out optionTmp);
			row.Get ("reqlevel", out reqlevel);
			row.Get ("resell", out sellPrice);
			row.Get ("Class", out classs);
			// The icon image name is simply the item id.
			iconImage = id;

			int i;
			row.Get ("speed", out i);
			stat.speedAbstract = i;
			row.Get ("accel", out i);
			stat.accelAbstract = i;
			row.Get ("crash", out i);
			stat.crashAbstract = i;
			row.Get ("boost", out i);
			stat.boostAbstract = i;

			this.type = ConvertToType (type);

			row.Get ("setid", out setItemTmp);

			// Folds this row's stats into the pool-wide maximum, so ItemPool.max reflects every
			// item loaded so far.
			ItemPool.Inst.Append (stat);
		}

		/// <summary>
		/// The first nine names match ignoring case, so "SPEED" gives Speed. Expand and the six
		/// names that map to Normal match case-sensitively, so "expand" misses them. Any unmatched
		/// text hits the assertion.
		/// </summary>
		Type ConvertToType (string type) {
			// PaintItem
			if (string.Compare (type, "Booster", true) == 0)
				return Type.Booster;
			if (string.Compare (type, "Light", true) == 0)
				return Type.Light;
			else if (string.Compare (type, "Paint", true) == 0)
				return Type.Paint;
			// KitItem
			else if (string.Compare (type, "Decal", true) == 0)
				return Type.Decal;
			// CarItem
			else if (string.Compare (type, "speed", true) == 0)
				return Type.Speed;
			else if (string.Compare (type, "accel", true) == 0)
				return Type.Accel;
			else if (string.Compare (type, "crash", true) == 0)
				return Type.Crash;
			else if (string.Compare (type, "boost", true) == 0)
				return Type.Boost;
			// Consumable item
			else if (string.Compare(type, "UseItem", true) == 0)
				return Type.UseItem;
			
			// slotAdd item
			else if (string.Compare (type, "Expand", false) == 0)
				return Type.Expand;
			// NormalItem
			else if (string.Compare (type, "MakeAdd", false) == 0
				|| string.Compare (type, "Material", false) == 0
				|| string.Compare (type, "MitoGift", false) == 0
				|| string.Compare (type, "CashGift", false) == 0
				|| string.Compare (type, "GiftBox", false) == 0
				|| string.Compare (type, "InstantItem", false) == 0)
				return Type.Normal;
			else
				Evaluation.ASSERT (false, "[RALNEZO] Unknown item type. please tell to us about [" + type + "]");
			// Reached only after the assertion for an unrecognised type string, so an unknown type
			// ends up as Normal.
			return Type.Normal;
		}

		/// <summary>
		/// Only Booster, Decal, Light and Paint items fetch an attribute, looked up by the item's
		/// own id in that type's pool. Other types leave attbEx unassigned. A failed lookup stores
		/// null and trips the assertion.
		/// </summary>
		public void Link() {
			if (type == Type.Booster) {
				ItemAttrib.Booster res = attbEx as ItemAttrib.Booster;
				bool getRes = ItemAttrib.Booster.POOL.Get (id, out res);
				_attbEx = res;
				Evaluation.ASSERT (getRes, string.Format ("There is no value in that key. [{0}], [{1}]", id, attbEx));
			} else if (type == Type.Decal) {
				ItemAttrib.Decal res = attbEx as ItemAttrib.Decal;
				bool getRes = ItemAttrib.Decal.POOL.Get (id, out res);
				_attbEx = res;
				Evaluation.ASSERT (getRes, string.Format ("There is no value in that key. [{0}], [{1}]", id, attbEx));
			} else if (type == Type.Light) {
				ItemAttrib.Light res = attbEx as ItemAttrib.Light;
				bool getRes = ItemAttrib.Light.POOL.Get (id, out res);
				_attbEx = res;
				Evaluation.ASSERT (getRes, string.Format ("There is no value in that key. [{0}], [{1}]", id, attbEx));
			} else if (type == Type.Paint) {
				ItemAttrib.Paint res = attbEx as ItemAttrib.Paint;
				bool getRes = ItemAttrib.PaintPool.Inst.Get (id, out res);
				_attbEx = res;
				Evaluation.ASSERT (getRes, string.Format ("There is no value in that key. [{0}], [{1}]", id, attbEx));
			}

			// "0" or an empty setid means the item belongs to no set. A missing set id logs a
			// warning in ItemSetPool.Get and leaves itemSetFly null.
			if (setItemTmp != "0" && !string.IsNullOrEmpty (setItemTmp))
				itemSetFly = ItemSet.POOL.Get (setItemTmp);
			
			setItemTmp = null;

			// Builds the option value from the raw string read in Load, then drops the string.
			option = new Option.Value (optionTmp);
			optionTmp = null;

			// The name column holds a localize key, replaced in place by its text. A missing key
			// logs an error and leaves the key as the name.
			Localize.Set(ref name);
		}
	}

	/// <summary>
	/// The SortedDictionary makes enumeration, and so the Link pass, run in ascending id order.
	/// </summary>
	public class ItemPool : TableLoaderSingle<ItemPool> {
		void Load(CSVRow row) {
			Item item = new Item ();
			item.Load (row);
			// SortedDictionary.Add throws ArgumentException if two rows share an id.
			listStr.Add (item.ID, item);
		}

		private SortedDictionary<string,Item> listStr;
		private Status mMax;

		// Property
		public override int Count { get { if (listStr == null) return 0; return listStr.Count; }}
		public Status max { get { return mMax; } }

		void Awake ()	{
			listStr = new SortedDictionary<string,Item> ();
			mMax = new Status ();
			mMax.Clear ();

			// DoLoad receives Load, called per row, and Link, called afterwards.
			paths.Add ("Table/Server/Item");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			if (listStr != null) {
				foreach(var pair in listStr) {
					Item item = pair.Value;
					item.Dispose();
				}
				listStr.Clear ();
				listStr = null;
			}
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			// An empty or destroyed pool asserts and yields nothing.
			if (listStr == null || listStr.Count == 0) {
				Evaluation.ASSERT(false, "[RALNEZO] flyweight list is empty.");
				yield break;
			}
			foreach( var pair in listStr ) {
				Item flyweight = pair.Value;
				yield return flyweight;
			}
		}

		/// <summary>
		/// Both Get overloads only log a warning on a miss, returning false or null rather than
		/// asserting.
		/// </summary>
		public bool Get(string ID, out Item item)	{
			if(listStr.TryGetValue (ID, out item) )
				return true;

			Dev.Log.Warning("[RALNEZO] Cannot find item : "+ ID + " (this is an ERROR but treated as warning temporary)");
			return false;
		}

		public Item Get(string ID) {
			Item item = null;

			if(listStr.TryGetValue (ID, out item) )
				return item;

			Dev.Log.Warning("[RALNEZO] Cannot find item : "+ ID + " (this is an ERROR but treated as warning temporary)");
			return null;
		}

		public void Append(Status stat) {
			mMax = Utility.MaximizeStat (mMax, stat);
		}

		void Link() {
			// Uses the pool's own enumerator, so each item links once, in ascending id order.
			foreach( Item item in this ) {
				item.Link();
			}
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
