// Stand-in for the game server: the per-account state in memory that the game-server stand-in answers from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servers
{
	// Records are serialized as they are: their field names are the JSON fields the client reads.
	public class CharacterRec
	{
		public string id;
		public long level = 1;
		public long exp;
	}

	public class CarRec
	{
		public long gid;
		public string id;
		public long level = 1;
	}

	public class ItemRec
	{
		public long gid;
		public string id;
		public long stack = 1;
		public long upgrade;
		public long optionval;
		public long cargid;
		public long carslot;
	}

	public class StageRec
	{
		public string id;
		public long state;
		public string param = "";
		public long cdate;
	}

	public class MessageRec
	{
		public long gid;
		public long senderuserno;
		public string sendername = "";
		public long cdate;
		public long msgtype;
		public string msgtext = "";
		// A message is new (RALNEZO.Message.State.NEW) until it is taken, when it leaves the box.
		public long msgstate = 1;
		public string itemparam = "{}";
	}

	public class MissionRec
	{
		public string missionid;
		public long curvalue;
		public long endvalue = 1;
		public long rewarded;
		public long dayid;
		public long endtime;
	}

	public partial class Account
	{
		public long UserNo;
		public string userid;
		public int sessionid;
		public string ucbsession;
		public string nickname = "";
		public string facebookid = "";
		public string recommender = "";
		public long LastDate;

		public long gold = 5000;
		public long diamond = 50;
		public long friendpoint;
		public long stamina = 5;
		public long staminagen;
		public long curcar;
		public string curcharacter = "";
		public string user_comment = "";
		public long friend_count_add_mito, friend_count_add_cash;
		public long inven_size_add_mito, inven_size_add_cash;
		public long garage_size_add_mito, garage_size_add_cash;
		public long last_mito_gacha_date;
		public long rankdistance, rankscore, rankhuvkill, rankbosskill;

		public List<CharacterRec> characters = new List<CharacterRec>();
		public List<CarRec> cars = new List<CarRec>();
		public List<ItemRec> items = new List<ItemRec>();
		public List<StageRec> stages = new List<StageRec>();
		public List<StageRec> eventStages = new List<StageRec>();
		// Other account's UserNo -> Define.FriendState (1 friend, 2 request sent, 3 request received).
		public Dictionary<long, long> friends = new Dictionary<long, long>();
		// Other account's UserNo -> last time (ms) a gift was sent to it / it helped in a race.
		public Dictionary<long, long> staminaDates = new Dictionary<long, long>();
		public Dictionary<long, long> helpDates = new Dictionary<long, long>();
		public List<MessageRec> messages = new List<MessageRec>();
		public List<MissionRec> mainMissions = new List<MissionRec>();
		public List<MissionRec> dailyMissions = new List<MissionRec>();
		public Dictionary<string, string> data = new Dictionary<string, string>();

		public CharacterRec Character(string id) { return characters.FirstOrDefault(c => c.id == id); }
		public CarRec Car(long gid) { return cars.FirstOrDefault(c => c.gid == gid); }
		public ItemRec Item(long gid) { return items.FirstOrDefault(i => i.gid == gid); }
	}

	// Every account, looked up by UserNo, userid, UCB session string or game session.
	public partial class GameState
	{
		readonly Random random = new Random();
		long nextUserNo = 10000;
		long nextGid = 1;

		public readonly List<Account> Accounts = new List<Account>();
		// The catalog: ids from the game's data tables (LoadCatalog), or set by a test. Empty lists mean no
		// gacha season (cars) and no missions.
		public readonly List<string> CarIds = new List<string>();
		public readonly List<KeyValuePair<string, long>> MainMissions = new List<KeyValuePair<string, long>>();
		public readonly List<KeyValuePair<string, long>> DailyMissions = new List<KeyValuePair<string, long>>();

		public static long NowMs() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		public static long NowSec() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		public long NewGid() { return nextGid++; }

		// Reads the catalog from the tables Server/UserCarList, Server/Mission and Server/DailyMission (CSV with a
		// header row; any extension), the garage's and the shop's prices (GameState.Garage.cs) and the tutorial's rewards (GameHandlers.Mail.cs) found under the given folders; id column, and value for a mission's end value.
		public void LoadCatalog(params string[] roots)
		{
			foreach (string root in roots.Where(Directory.Exists))
				foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
				{
					// The server tables only (Table/Server/<name>), not the Localize tables of the same names.
					if (Path.GetFileName(Path.GetDirectoryName(file)) != "Server")
						continue;
					string name = Path.GetFileNameWithoutExtension(file);
					if (name == "UserCarList")
						CarIds.AddRange(ReadTable(file).Select(r => r.Key).Where(id => !CarIds.Contains(id)));
					else if (name == "Mission" && MainMissions.Count == 0)
						MainMissions.AddRange(ReadTable(file));
					else if (name == "DailyMission" && DailyMissions.Count == 0)
						DailyMissions.AddRange(ReadTable(file));
					if (name == "CarUpgrade" || name == "Item" || name == "UserCarList" || name == "UserCharacterList" || name == "Shop")
						LoadPrices(name, file);
					LoadStageCatalog(name, file);
					if (name == "Tutorial")
						LoadTutorialRewards(file);
				}
		}

		// (id, value) of each row; value 1 when the table has none.
		static IEnumerable<KeyValuePair<string, long>> ReadTable(string file, string column = "value")
		{
			string[] lines = File.ReadAllLines(file).Where(l => l.Trim() != "").ToArray();
			if (lines.Length == 0)
				yield break;
			string[] head = Cells(lines[0]);
			int id = Array.IndexOf(head, "id"), value = Array.IndexOf(head, column);
			if (id < 0)
				yield break;
			foreach (string line in lines.Skip(1))
			{
				string[] cells = Cells(line);
				double v;
				if (id < cells.Length && cells[id] != "")
					yield return new KeyValuePair<string, long>(cells[id], value >= 0 && value < cells.Length && double.TryParse(cells[value], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? Math.Max(1, (long)v) : 1);
			}
		}

		static string[] Cells(string line) { return line.Split(',').Select(c => c.Trim().Trim('"')).ToArray(); }

		public Account Create()
		{
			Account a = new Account();
			a.UserNo = nextUserNo++;
			a.userid = "user" + a.UserNo;
			a.LastDate = NowMs();
			a.staminagen = NowSec();
			long day = NowMs() / 86400000;
			foreach (KeyValuePair<string, long> m in MainMissions)
				a.mainMissions.Add(new MissionRec { missionid = m.Key, endvalue = m.Value });
			foreach (KeyValuePair<string, long> m in DailyMissions)
				a.dailyMissions.Add(new MissionRec { missionid = m.Key, endvalue = m.Value, dayid = day, endtime = (day + 1) * 86400000 });
			Accounts.Add(a);
			return a;
		}

		// A fresh game session for the account (a positive int, unique among accounts).
		public void NewSession(Account a)
		{
			int s;
			do
				s = random.Next(100000, int.MaxValue);
			while (BySession(s) != null);
			a.sessionid = s;
			a.LastDate = NowMs();
		}

		public Account ByUserNo(long no) { return Accounts.FirstOrDefault(a => a.UserNo == no); }
		public Account ByUserid(string id) { return string.IsNullOrEmpty(id) ? null : Accounts.FirstOrDefault(a => a.userid == id); }
		public Account ByUcb(string s) { return string.IsNullOrEmpty(s) ? null : Accounts.FirstOrDefault(a => a.ucbsession == s); }
		public Account BySession(long s) { return s <= 0 ? null : Accounts.FirstOrDefault(a => a.sessionid == s); }
		public Account ByNickname(string n) { return string.IsNullOrEmpty(n) ? null : Accounts.FirstOrDefault(a => a.nickname == n); }

		// ListFriendRes.Friend / AddFriendRes.Friend: the other account as `me` sees it.
		public JObject FriendOf(Account me, Account other)
		{
			long state, stamina, help;
			me.friends.TryGetValue(other.UserNo, out state);
			me.staminaDates.TryGetValue(other.UserNo, out stamina);
			me.helpDates.TryGetValue(other.UserNo, out help);
			JObject f = UserOf(other);
			f.Remove("UserNo");
			f["FriendUserNo"] = other.UserNo;
			f["memo"] = other.user_comment;
			f["state"] = state;
			f["staminadate"] = stamina;
			f["helpdate"] = help;
			return f;
		}

		// FindNicknameRes.User: the public face of an account.
		public JObject UserOf(Account a)
		{
			CharacterRec c = a.Character(a.curcharacter);
			return new JObject
			{
				["UserNo"] = a.UserNo,
				["nickname"] = a.nickname,
				["LastDate"] = a.LastDate,
				["facebookid"] = a.facebookid,
				["charid"] = a.curcharacter,
				["charlevel"] = c == null ? 0 : c.level,
			};
		}
	}
}
