/*
 * Holds every Shop row from the server shop table in a dictionary sorted by ID. Awake registers
 * the table path and hands Load and Link to DoLoad. Load builds one Shop per row, and Link then
 * walks the pool through GetEnumerator so each Shop can resolve its own references.
 */
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	public class ShopPool : TableLoaderSingle<ShopPool>
	{
		private SortedDictionary<string, Shop> listStr;
		public override int Count
		{
			get { return (listStr == null) ? 0 : listStr.Count; }
		}

		private void Awake()
		{
			listStr = new SortedDictionary<string, Shop>();
			paths.Add("Table/Server/Shop");
			DoLoad(Load, Link);
		}

		protected override void _OnDestroy()
		{
			if (listStr != null)
			{
				foreach (KeyValuePair<string, Shop> pair in listStr)
				{
					Shop flyweight = pair.Value;
					
					flyweight.Dispose();
				}
				listStr.Clear();
				listStr = null;
			}
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			if (listStr == null || listStr.Count == 0)
			{
				Evaluation.ASSERT(false, "[DC] flyweight list is empty.");
				yield break;
			}
			foreach (KeyValuePair<string, Shop> pair in listStr)
			{
				Shop flyweight = pair.Value;
				
				yield return flyweight;
			}
		}
		
		
		public bool Get(string ID, out Shop entity)
		{
			if (listStr.TryGetValue(ID, out entity) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find shop : " + ID);
				return false;
			}
			return true;
		}

		void Load(CSVRow row)
		{
			Shop item = new Shop();
			// Rows whose Shop.Load returns false are dropped, and a repeated ID makes
			// SortedDictionary.Add throw.
			if (item.Load(row) == true)
				listStr.Add(item.ID, item);
		}

		void Link()
		{
			foreach (Shop flyweight in this)
				flyweight.Link();
		}
	}
}
