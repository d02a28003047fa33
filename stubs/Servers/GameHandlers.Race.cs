// Stand-in for the game server: the boxes a race's end pays (EndStageRes.reward.boxreward). What the server draws
// them from is not in the game, so a test sets them on the account; the next EndStageReq pays and clears them.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Call = Servers.GameServer.Call;

namespace Servers
{
	// One box: type "item", "car", "cash" or "mito"; id the item or car id; a car's level.
	public class BoxRec
	{
		public string type;
		public string id = "";
		public long count = 1;
		public long level = 1;
	}

	public partial class Account
	{
		public List<BoxRec> boxRewards = new List<BoxRec>();
	}

	public static partial class GameHandlers
	{
		// Puts each box's content in the account and lists it as the reply's boxreward.
		static JArray PayBoxRewards(Call c)
		{
			Account a = c.Acc;
			JArray list = new JArray();
			foreach (BoxRec box in a.boxRewards)
			{
				if (box.type == "item")
					AddItem(c, a, box.id, box.count);
				else if (box.type == "car")
					AddCar(c, box.id, box.level);
				else if (box.type == "cash")
					a.diamond += box.count;
				else if (box.type == "mito")
					a.gold += box.count;
				list.Add(new JObject { ["type"] = box.type, ["result_id"] = box.id, ["count"] = box.count, ["prop_etc"] = box.level.ToString() });
			}
			a.boxRewards.Clear();
			return list;
		}
	}
}
