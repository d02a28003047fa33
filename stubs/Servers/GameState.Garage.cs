// Stand-in for the game server: the garage's prices, read from the game's tables Server/CarUpgrade (a car's resale
// and upgrade fee per level) and Server/Item (a part's resale), which the resale and upgrade replies carry.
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

		public long Price(Dictionary<string, long> prices, string key)
		{
			long v;
			return prices.TryGetValue(key, out v) ? v : 0;
		}

		// The columns id (and level) and the named price columns of a table.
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
			foreach (string[] cells in lines.Skip(1).Select(Cells))
			{
				if (name == "Item")
					ItemResell[cells[0]] = cell(cells, "resell");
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
