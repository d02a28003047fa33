// Stand-in for the game server: the stage screens' replies (the event stages on now, the start of a race) and the
// catalog they read (stage stamina, item prices, the event stages the server runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Call = Servers.GameServer.Call;

namespace Servers
{
	public partial class GameState
	{
		// Stage id -> stamina a race costs (StageList, EventStageList).
		public readonly Dictionary<string, long> StageStamina = new Dictionary<string, long>();
		// The event stages on now, as ListEventStageRes.Stage lists them (id, nationid, stamina, req_clear_id,
		// reward, ...): set by a test; no table holds them.
		public readonly List<JObject> EventStages = new List<JObject>();

		void LoadStageCatalog(string name, string file)
		{
			if (name == "StageList" || name == "EventStageList")
				foreach (KeyValuePair<string, long> row in ReadTable(file, "stamina"))
					StageStamina[row.Key] = row.Value;
		}
	}

	public static partial class GameHandlers
	{
		// The event stages on now, each with the account's play state.
		static void OnListEventStage(Call c)
		{
			JArray list = new JArray();
			foreach (JObject e in c.State.EventStages)
			{
				JObject s = (JObject)e.DeepClone();
				StageRec rec = c.Acc.eventStages.FirstOrDefault(r => r.id == (string)e["id"]);
				s["state"] = rec == null ? 0 : rec.state;
				s["param"] = rec == null ? "" : rec.param;
				s["cdate"] = rec == null ? 0 : rec.cdate;
				list.Add(s);
			}
			c.Res["stage"] = list;
		}
	}
}
