// Stand-in for the game server: the notices, promotion codes, main-mission and tutorial rewards it knows, and its pushes
// (NotifyEventRes) of rewards, attendance and mission progress, which a call of its own sends (their causes lie
// outside the game).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Call = Servers.GameServer.Call;

namespace Servers
{
	// NoticePageRes.noticearray: one notice (noticetype 1 an event).
	public class NoticeRec
	{
		public long noticetype;
		public string title = "";
		public string text = "";
		public string url = "";
	}

	// A main mission's reward (Table/Server/Mission: reward_mito, reward_cash, reward_item), as a test sets it.
	public class MissionReward
	{
		public long mito;
		public long cash;
		public string item = "";
	}

	public partial class GameState
	{
		// Main mission id -> its reward; a mission without one rewards nothing.
		public readonly Dictionary<string, MissionReward> MissionRewards = new Dictionary<string, MissionReward>();
		public readonly List<NoticeRec> Notices = new List<NoticeRec>();
		// Promotion code -> the gift (a message's itemparam) it puts in the user's message box.
		public readonly Dictionary<string, string> PromotionCodes = new Dictionary<string, string>();
		// The tutorial's rewards (Server/Tutorial, its TakeParts and TakeVehicle rows): the step their messages name (the
		// rows' compareID) -> the gifts (a part or a car, the rows' contentsID).
		public readonly Dictionary<string, List<string>> TutorialRewards = new Dictionary<string, List<string>>();

		void LoadTutorialRewards(string file)
		{
			string[] lines = File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray();
			string[] head = Cells(lines[0]);
			foreach (string[] cells in lines.Skip(1).Select(Cells))
			{
				string type = cells[Array.IndexOf(head, "type")], step = cells[Array.IndexOf(head, "compareID")], id = cells[Array.IndexOf(head, "contentsID")];
				if (type != "TakeParts" && type != "TakeVehicle")
					continue;
				if (!TutorialRewards.ContainsKey(step))
					TutorialRewards[step] = new List<string>();
				TutorialRewards[step].Add(type == "TakeParts" ? "{\"id\":\"" + id + "\",\"stack\":1}" : "{\"id\":\"" + id + "\",\"level\":1}");
			}
		}
	}

	public static partial class GameHandlers
	{
		// NotifyEventRes.eventtype (src/Define.cs NotifyEventType).
		public const long DailyMissionEvent = 1, MainMissionEvent = 2, RankingRewardEvent = 3, AttendenceChainEvent = 4, LoginRewardEvent = 5;
		// A code the server does not know: PacketError -401 "Registration failed" (a box; the game goes on).
		public const long UnknownPromotionCode = -401;

		// A known code puts its gift in the box as a message from GM.
		static void OnUsePromotionCode(Call c)
		{
			string code = S(c.Req, "promotioncode"), gift;
			if (!c.State.PromotionCodes.TryGetValue(code, out gift))
			{
				c.Res["errorcode"] = UnknownPromotionCode;
				return;
			}
			c.Acc.messages.Add(new MessageRec { gid = c.State.NewGid(), sendername = "GM", cdate = GameState.NowMs(), msgtype = 1, msgtext = "Coupon " + code, itemparam = gift });
			c.Res["msgstr"] = "";
		}

		// The tutorial's save of the step that takes its rewards sends them once: messages from "tutorialreward" whose
		// text is that step.
		static void OnSetData(Call c)
		{
			string tag = S(c.Req, "datatag"), value = S(c.Req, "datavalue"), old;
			List<string> gifts;
			if (tag == "TutorialID" && !(c.Acc.data.TryGetValue(tag, out old) && old == value) && c.State.TutorialRewards.TryGetValue(value, out gifts))
				foreach (string gift in gifts)
					c.Acc.messages.Add(new MessageRec { gid = c.State.NewGid(), sendername = "tutorialreward", cdate = GameState.NowMs(), msgtype = 1, msgtext = value, itemparam = gift });
			c.Acc.data[tag] = value;
			c.Res["datatag"] = tag;
		}

		// Pushes a NotifyEventRes to every connection.
		public static void NotifyEvent(GameServer server, long eventtype, long nparam, string sparam, string text)
		{
			server.Push(new JObject { ["type"] = NotifyEventRes, ["eventtype"] = eventtype, ["nparam"] = nparam, ["sparam"] = sparam, ["text"] = text });
		}

		// A reward outside the game (a ranking season's end, a login bonus, the attendance streak of `days`): its gift
		// goes to the account's box from `sender`, then the push tells the client.
		public static void Reward(GameServer server, Account a, long eventtype, string sender, string itemparam, long days = 0)
		{
			a.messages.Add(new MessageRec { gid = server.State.NewGid(), sendername = sender, cdate = GameState.NowMs(), msgtype = 1, itemparam = itemparam });
			NotifyEvent(server, eventtype, days, "", itemparam);
		}

		// A mission's progress, as a race or a purchase would move it on the server.
		public static void MissionProgress(GameServer server, Account a, string missionid, long curvalue)
		{
			MissionRec m = a.dailyMissions.FirstOrDefault(x => x.missionid == missionid);
			bool daily = m != null;
			m = m ?? a.mainMissions.First(x => x.missionid == missionid);
			m.curvalue = curvalue;
			NotifyEvent(server, daily ? DailyMissionEvent : MainMissionEvent, curvalue, missionid, "");
		}
	}
}
