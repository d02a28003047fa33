// Stand-in for the game server: the garage's prices, read from the game's tables Server/CarUpgrade (a car's resale
// and upgrade fee per level) and Server/Item (a part's resale), which the resale and upgrade replies carry, and the
// prices of what the shop sells (Server/UserCarList, UserCharacterList, Shop), which a purchase takes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Servers
{
	public partial class GameState
	{
		// "car id:level" -> mito, and item id -> mito.
		public readonly Dictionary<string, long> CarResell = new Dictionary<string, long>();
		public readonly Dictionary<string, long> CarUpgradeFee = new Dictionary<string, long>();
		public readonly Dictionary<string, long> ItemResell = new Dictionary<string, long>();

		// A car's, a character's or a shop entry's price: id -> { mito, cash } (a shop entry with a cash price costs no
		// mito, as the client charges it); and the cars and characters free as an account's first.
		public readonly Dictionary<string, long[]> Prices = new Dictionary<string, long[]>();
		public readonly HashSet<string> FirstFree = new HashSet<string>();

		public long Price(Dictionary<string, long> prices, string key)
		{
			long v;
			return prices.TryGetValue(key, out v) ? v : 0;
		}

		// Takes the price of id from the account, unless it is free as the account's first (first).
		public void Charge(Account a, string id, bool first)
		{
			long[] price;
			if ((first && FirstFree.Contains(id)) || !Prices.TryGetValue(id, out price))
				return;
			a.gold -= price[0];
			a.diamond -= price[1];
		}

		// The columns id (and level, firstfree) and the named price columns of a table.
		void LoadPrices(string name, string file)
		{
			string[] lines = File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray();
			if (lines.Length == 0)
				return;
			string[] head = Cells(lines[0]);
			Func<string[], string, long> cell = (cells, col) =>
			{
				int i = Array.IndexOf(head, col);
				double v;
				return i >= 0 && i < cells.Length && double.TryParse(cells[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (long)v : 0;
			};
			int id = Math.Max(0, Array.IndexOf(head, "id")), free = Array.IndexOf(head, "firstfree");
			foreach (string[] cells in lines.Skip(1).Select(Cells))
			{
				if (name == "Item")
					ItemResell[cells[0]] = cell(cells, "resell");
				else if (name != "CarUpgrade")
				{
					long cash = cell(cells, "price_cash");
					Prices[cells[id]] = new long[] { cash != 0 ? 0 : cell(cells, "price_mito"), cash };
					if (free >= 0 && free < cells.Length && cells[free] == "true")
						FirstFree.Add(cells[id]);
				}
				else
				{
					string key = cells[0] + ":" + cell(cells, "level");
					CarResell[key] = cell(cells, "resell");
					CarUpgradeFee[key] = cell(cells, "upgrade");
				}
			}
		}
	}
}
