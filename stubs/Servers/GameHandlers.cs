// Stand-in for the game server: the table from request type to handler. Each handler fills the reply
// (type = request type + 1, errorcode 0, context echoed) with the fields the client reads, from the request and
// the account's state. No game rules beyond what the fields need (prices and rewards come from tables the
// server does not hold: it charges nothing and grants only what the request or state names; the garage's resale
// and upgrade prices, which the replies carry, are read from the tables: GameState.Garage.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Handler = Servers.GameServer.Handler;
using Call = Servers.GameServer.Call;

namespace Servers
{
	public static partial class GameHandlers
	{
		// Request type numbers (src/Consts.cs PacketID and the Init() of each request class).
		public const int Register = 101, FenveviaLogin = 103, Login = 111, UcubeLogin = 113, UcubeRegisterNickname = 115;
		public const int UserInfo = 131, UserItem = 133, FindNickname = 151, AddFriend = 153, ListFriend = 155;
		public const int ListCharacter = 161, SelectCharacter = 163, BuyCharacter = 165;
		public const int ListCar = 171, SelectCar = 173, BuyCar = 175, GachaCar = 177;
		public const int EquipItem = 135, BuyShopItem = 139, BuyFriendPointItem = 141, EndStage = 207;
		public const int UserInfo2 = 243, Chat = 403, GeneralCmd = 501;
		public const int FacebookLogin = 705, FacebookInvite = 707, FacebookInviteCount = 709, GetFacebookInviteReward = 711;
		public const int ModifyFriend = 811, GetRecommendedReward = 815, RecommendedCount = 817;
		public const int ResellCar = 821, UpgradeCar = 823, ResellItem = 825;
		public const int GachaList = 831, ListStage = 841, ListEventStage = 843, StartStage = 845;
		public const int ListMainMission = 851, ListDailyMission = 853, RewardMainMission = 857;
		public const int ListMessagebox = 861, ModifyMessagebox = 863, SendMessagebox = 865;
		public const int NoticePage = 871, UsePromotionCode = 873, GetData = 881, SetData = 883;
		// Pushed by the server (no request): NotifyEventRes.
		public const int NotifyEventRes = 856;

		public static bool IsLogin(int type) { return 101 <= type && type < 116; }

		public static Dictionary<int, Handler> Table()
		{
			return new Dictionary<int, Handler>
			{
				[Register] = OnRegister,
				[FenveviaLogin] = OnFenveviaLogin,
				[Login] = OnLogin,
				[UcubeLogin] = OnUcubeLogin,
				[UcubeRegisterNickname] = OnUcubeRegisterNickname,
				[UserInfo] = OnUserInfo,
				[UserItem] = c => { c.Res["page"] = 1; c.Res["pagemax"] = 1; c.Res["pagesize"] = c.Acc.items.Count; c.Res["item"] = JArray.FromObject(c.Acc.items); },
				[FindNickname] = OnFindNickname,
				[AddFriend] = OnAddFriend,
				[ListFriend] = c => c.Res["friend"] = new JArray(c.Acc.friends.Keys.Select(c.State.ByUserNo).Where(o => o != null).Select(o => c.State.FriendOf(c.Acc, o))),
				[ModifyFriend] = OnModifyFriend,
				[ListCharacter] = c => c.Res["character"] = JArray.FromObject(c.Acc.characters),
				[SelectCharacter] = OnSelectCharacter,
				[BuyCharacter] = OnBuyCharacter,
				[ListCar] = c => c.Res["car"] = JArray.FromObject(c.Acc.cars),
				[SelectCar] = OnSelectCar,
				[BuyCar] = OnBuyCar,
				[GachaCar] = OnGachaCar,
				[UpgradeCar] = OnUpgradeCar,
				[ResellCar] = OnResellCar,
				[EquipItem] = OnEquipItem,
				[ResellItem] = OnResellItem,
				[BuyShopItem] = OnBuyShopItem,
				[UserInfo2] = OnUserInfo2,
				[Chat] = OnChat,
				[GeneralCmd] = OnGeneralCmd,
				[FacebookLogin] = c => c.Acc.facebookid = S(c.Req, "facebookid"),
				[FacebookInvite] = OnFacebookInvite,
				[FacebookInviteCount] = OnFacebookInviteCount,
				[GetFacebookInviteReward] = c => ClaimTier(c, c.Acc.inviteRewarded),
				[RecommendedCount] = OnRecommendedCount,
				[GetRecommendedReward] = c => ClaimTier(c, c.Acc.recommendRewarded),
				[BuyFriendPointItem] = OnBuyFriendPointItem,
				[GachaList] = OnGachaList,
				[ListStage] = c => c.Res["stage"] = JArray.FromObject(c.Acc.stages),
				[ListEventStage] = OnListEventStage,
				[StartStage] = OnStartStage,
				[EndStage] = OnEndStage,
				[ListMainMission] = c => c.Res["missions"] = new JArray(c.Acc.mainMissions.Select(m => new JObject { ["missionid"] = m.missionid, ["curvalue"] = m.curvalue, ["endvalue"] = m.endvalue, ["rewarded"] = m.rewarded })),
				[ListDailyMission] = c => c.Res["missions"] = new JArray(c.Acc.dailyMissions.Select(m => new JObject { ["missionid"] = m.missionid, ["curvalue"] = m.curvalue, ["endvalue"] = m.endvalue, ["dayid"] = m.dayid, ["endtime"] = m.endtime })),
				[RewardMainMission] = OnRewardMainMission,
				[ListMessagebox] = c => c.Res["msg"] = JArray.FromObject(c.Acc.messages),
				[ModifyMessagebox] = OnModifyMessagebox,
				[SendMessagebox] = OnSendMessagebox,
				[NoticePage] = c => c.Res["noticearray"] = JArray.FromObject(c.State.Notices),
				[UsePromotionCode] = OnUsePromotionCode,
				[GetData] = c => { string tag = S(c.Req, "datatag"); string v; c.Acc.data.TryGetValue(tag, out v); c.Res["datatag"] = tag; c.Res["datavalue"] = v ?? ""; },
				[SetData] = OnSetData,
			};
		}

		static long L(JObject o, string key) { JToken t = o[key]; return t == null || t.Type == JTokenType.Null ? 0 : (long)t; }
		static string S(JObject o, string key) { JToken t = o[key]; return t == null || t.Type == JTokenType.Null ? "" : (string)t; }

		#region Sign-in
		// Legacy: a new account with the nickname; LoginReq follows with the userid.
		static void OnRegister(Call c)
		{
			// An empty nickname is refused as a taken one is.
			if (S(c.Req, "nickname") == "")
			{
				c.Res["errorcode"] = -402;
				return;
			}
			Account a = c.State.Create();
			a.nickname = S(c.Req, "nickname");
			c.Res["userid"] = a.userid;
		}

		static void OnLogin(Call c)
		{
			string userid = S(c.Req, "userid");
			Account a = c.State.ByUserid(userid);
			if (a == null)
			{
				// Unknown (e.g. the server was restarted): a new account under that userid, without nickname.
				a = c.State.Create();
				if (userid != "")
					a.userid = userid;
			}
			c.State.NewSession(a);
			c.Bind(a);
			c.Res["sessionid"] = a.sessionid;
			c.Res["UserNo"] = a.UserNo;
			c.Res["nickname"] = a.nickname;
		}

		// A UCB session string seen before maps to the same account, and so does the userid the client saved from an
		// earlier login (each sign-in gives a new session string); otherwise a new account without nickname.
		static void OnUcubeLogin(Call c)
		{
			string ucb = S(c.Req, "ucbsession");
			Account a = c.State.ByUcb(ucb) ?? c.State.ByUserid(S(c.Req, "userid"));
			if (a == null)
				a = c.State.Create();
			a.ucbsession = ucb;
			c.State.NewSession(a);
			c.Bind(a);
			c.Res["sessionid"] = a.sessionid;
			c.Res["UserNo"] = a.UserNo;
			c.Res["userid"] = a.userid;
			c.Res["nickname"] = a.nickname;
		}

		// A nickname another account holds is refused (PacketError -402, "Nickname is already in use").
		static void OnUcubeRegisterNickname(Call c)
		{
			Account a = c.Acc ?? c.State.Create();
			Account holder = c.State.ByNickname(S(c.Req, "nickname"));
			if (holder != null && holder != a || S(c.Req, "nickname") == "")
			{
				c.Res["errorcode"] = -402;
				c.Res["nickname"] = a.nickname;
				return;
			}
			a.nickname = S(c.Req, "nickname");
			a.recommender = S(c.Req, "recommender");
			c.Res["nickname"] = a.nickname;
		}

		static void OnFenveviaLogin(Call c)
		{
			Account a = c.State.ByUserid(S(c.Req, "userid")) ?? c.State.Create();
			c.Bind(a);
			c.Res["userid"] = a.userid;
			c.Res["nickname"] = a.nickname;
			c.Res["ucbgameaccount"] = a.ucbsession ?? "";
		}
		#endregion

		#region Account
		static void OnUserInfo(Call c)
		{
			Account a = c.Acc;
			c.Res["time"] = GameState.NowSec();
			c.Res["info"] = new JObject
			{
				["gold"] = a.gold,
				["diamond"] = a.diamond,
				["friendpoint"] = a.friendpoint,
				["stamina"] = a.stamina,
				["staminagen"] = a.staminagen,
				["curcar"] = a.curcar,
				["curcharacter"] = a.curcharacter,
				["user_comment"] = a.user_comment,
				["friend_count_add_mito"] = a.friend_count_add_mito,
				["friend_count_add_cash"] = a.friend_count_add_cash,
				["inven_size_add_mito"] = a.inven_size_add_mito,
				["inven_size_add_cash"] = a.inven_size_add_cash,
				["garage_size_add_mito"] = a.garage_size_add_mito,
				["garage_size_add_cash"] = a.garage_size_add_cash,
				["last_mito_gacha_date"] = a.last_mito_gacha_date,
			};
		}

		// Another player's profile (or one's own): UserInfo2Res.info and the items on the current car.
		static void OnUserInfo2(Call c)
		{
			Account a = c.State.ByUserNo(L(c.Req, "infouserno")) ?? c.Acc;
			CharacterRec ch = a.Character(a.curcharacter);
			CarRec car = a.Car(a.curcar);
			JObject info = c.State.UserOf(a);
			info["car"] = car == null ? "" : car.id;
			info["cargid"] = a.curcar;
			info["carlevel"] = car == null ? 0 : car.level;
			info["charlevel"] = ch == null ? 0 : ch.level;
			info["rankdistance"] = 0;
			info["rankdistanceval"] = a.rankdistance;
			info["rankscore"] = 0;
			info["rankscoreval"] = a.rankscore;
			info["rankhuvkill"] = 0;
			info["rankhuvkillval"] = a.rankhuvkill;
			info["rankbosskill"] = 0;
			info["rankbosskillval"] = a.rankbosskill;
			c.Res["info"] = info;
			c.Res["item"] = JArray.FromObject(a.items.Where(i => i.cargid != 0 && i.cargid == a.curcar));
		}

		// Commands of BuyCashButton, StaminaCon and Console/Admin: /addmito N, /addcash N, /addstamina N,
		// /userstamina N, /getitem ID [N]; others (/dbquery) are refused as an invalid request (-4).
		static void OnGeneralCmd(Call c)
		{
			string[] args = S(c.Req, "cmd").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Account a = c.Acc;
			long n = 0;
			if (args.Length > 1)
				long.TryParse(args[args.Length > 2 && args[0] == "/getitem" ? 2 : 1], out n);
			switch (args.Length > 0 ? args[0] : "")
			{
				case "/addmito": a.gold = Math.Max(0, a.gold + n); break;
				case "/addcash": a.diamond = Math.Max(0, a.diamond + n); break;
				case "/addstamina": a.stamina = Math.Max(0, a.stamina + n); break;
				case "/userstamina": a.stamina = Math.Max(0, n); break;
				case "/getitem":
					if (args.Length > 1)
						AddItem(c, a, args[1], args.Length > 2 ? n : 1);
					break;
				default: c.Res["errorcode"] = -4; break;
			}
		}
		#endregion

		#region Friends
		// A nickname's players, or with none the suggestions: players who are not yet friends or asked either way.
		static void OnFindNickname(Call c)
		{
			string q = S(c.Req, "nickname");
			c.Res["user"] = new JArray(c.State.Accounts
				.Where(o => o != c.Acc && o.nickname != "" && (q == "" ? !c.Acc.friends.ContainsKey(o.UserNo) : o.nickname.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0))
				.Take(20).Select(c.State.UserOf));
		}

		// A friend request: Request (2) on this side, Receive (3) on the other.
		static void OnAddFriend(Call c)
		{
			Account other = c.State.ByUserNo(L(c.Req, "userno"));
			if (other == null || other == c.Acc)
			{
				c.Res["friend"] = new JObject { ["FriendUserNo"] = L(c.Req, "userno") };
				return;
			}
			if (!c.Acc.friends.ContainsKey(other.UserNo))
			{
				c.Acc.friends[other.UserNo] = 2;
				other.friends[c.Acc.UserNo] = 3;
			}
			c.Res["friend"] = c.State.FriendOf(c.Acc, other);
		}

		// operation 3 accept (both become friends), 4 reject, 5 delete (both sides dropped).
		static void OnModifyFriend(Call c)
		{
			long no = L(c.Req, "userno"), op = L(c.Req, "operation");
			Account other = c.State.ByUserNo(no);
			if (op == 3)
			{
				c.Acc.friends[no] = 1;
				if (other != null)
					other.friends[c.Acc.UserNo] = 1;
			}
			else if (op == 4 || op == 5)
			{
				c.Acc.friends.Remove(no);
				if (other != null)
					other.friends.Remove(c.Acc.UserNo);
			}
			c.Res["operation"] = op;
			c.Res["friend"] = new JObject { ["FriendUserNo"] = no };
		}
		#endregion

		#region Characters and cars
		static JObject CharacterReply(Call c, CharacterRec ch, string id)
		{
			c.Res["id"] = id;
			c.Res["level"] = ch == null ? 1 : ch.level;
			c.Res["exp"] = ch == null ? 0 : ch.exp;
			return c.Res;
		}

		static void OnSelectCharacter(Call c)
		{
			string id = S(c.Req, "id");
			CharacterRec ch = c.Acc.Character(id);
			if (ch != null)
				c.Acc.curcharacter = id;
			CharacterReply(c, ch, id);
		}

		static void OnBuyCharacter(Call c)
		{
			string id = S(c.Req, "id");
			CharacterRec ch = c.Acc.Character(id);
			if (ch == null)
			{
				c.State.Charge(c.Acc, id, c.Acc.characters.Count == 0);
				ch = new CharacterRec { id = id };
				c.Acc.characters.Add(ch);
			}
			if (c.Acc.curcharacter == "")
				c.Acc.curcharacter = id;
			CharacterReply(c, ch, id);
		}

		static void CarReply(Call c, CarRec car)
		{
			c.Res["gid"] = car == null ? 0 : car.gid;
			c.Res["id"] = car == null ? "" : car.id;
			c.Res["level"] = car == null ? 0 : car.level;
		}

		static void OnSelectCar(Call c)
		{
			CarRec car = c.Acc.Car(L(c.Req, "gid"));
			if (car != null)
				c.Acc.curcar = car.gid;
			CarReply(c, car);
		}

		static CarRec AddCar(Call c, string id, long level)
		{
			CarRec car = new CarRec { gid = c.State.NewGid(), id = id, level = Math.Max(1, level) };
			c.Acc.cars.Add(car);
			if (c.Acc.curcar == 0)
				c.Acc.curcar = car.gid;
			return car;
		}

		static void OnBuyCar(Call c)
		{
			c.State.Charge(c.Acc, S(c.Req, "id"), c.Acc.cars.Count == 0);
			CarReply(c, AddCar(c, S(c.Req, "id"), 1));
		}

		// The current season and the next (GameState.GachaSeason), their lists the catalog's cars.
		static void OnGachaList(Call c)
		{
			long current = c.State.CurrentGachaSeason();
			c.Res["seasons"] = new JArray(c.State.GachaSeason(current), c.State.GachaSeason(current + 1));
		}

		// One car per draw (ten for gachatype 10), taken in turn from the catalog's cars; a draw costs 10 mito (gachatype 0),
		// 5 cash (1) or 50 cash (10), as the client charges it.
		static void OnGachaCar(Call c)
		{
			long kind = L(c.Req, "gachatype");
			if (GarageFull(c.Acc, kind == 10 ? 10 : 1))
			{
				c.Res["errorcode"] = -465;
				return;
			}
			JArray cars = new JArray();
			for (int i = 0; i < (kind == 10 ? 10 : 1) && c.State.CarIds.Count > 0; i++)
			{
				CarRec car = AddCar(c, c.State.CarIds[(int)(c.State.NewGid() % c.State.CarIds.Count)], 1);
				cars.Add(new JObject { ["gid"] = car.gid, ["id"] = car.id, ["level"] = car.level });
			}
			if (kind == 0)
				c.Acc.last_mito_gacha_date = GameState.NowMs();
			c.Acc.gold -= kind == 0 ? 10 : 0;
			c.Acc.diamond -= kind == 1 ? 5 : kind == 10 ? 50 : 0;
			c.Res["gachatype"] = kind;
			c.Res["newcar"] = cars;
			c.Res["newitem"] = new JArray();
		}

		// The material car goes (its items come off); the target gains a level for the fee of its level.
		static void OnUpgradeCar(Call c)
		{
			long target = L(c.Req, "targetgid"), material = L(c.Req, "materialgid");
			CarRec car = c.Acc.Car(target);
			long fee = car == null ? 0 : c.State.Price(c.State.CarUpgradeFee, car.id + ":" + car.level);
			RemoveCar(c.Acc, material);
			if (car != null)
				car.level++;
			c.Acc.gold -= fee;
			c.Res["gid"] = target;
			c.Res["level"] = car == null ? 0 : car.level;
			c.Res["materialgid"] = material;
			c.Res["price"] = fee;
			c.Res["success"] = car == null ? 0 : 1;
		}

		static void OnResellCar(Call c)
		{
			long gid = L(c.Req, "gid");
			CarRec car = c.Acc.Car(gid);
			long mito = car == null ? 0 : c.State.Price(c.State.CarResell, car.id + ":" + car.level);
			RemoveCar(c.Acc, gid);
			c.Acc.gold += mito;
			c.Res["mito"] = mito;
			c.Res["cardel"] = new JObject { ["gid"] = gid };
		}

		static void RemoveCar(Account a, long gid)
		{
			a.cars.RemoveAll(x => x.gid == gid);
			foreach (ItemRec i in a.items.Where(i => i.cargid == gid))
			{
				i.cargid = 0;
				i.carslot = 0;
			}
			if (a.curcar == gid)
				a.curcar = a.cars.Count > 0 ? a.cars[0].gid : 0;
		}
		#endregion

		#region Items
		static ItemRec AddItem(Call c, Account a, string id, long stack)
		{
			ItemRec item = new ItemRec { gid = c.State.NewGid(), id = id, stack = Math.Max(1, stack) };
			a.items.Add(item);
			return item;
		}

		// Puts the item on (cargid, carslot), or takes it off with cargid 0; an item already in that slot comes off.
		static void OnEquipItem(Call c)
		{
			ItemRec item = c.Acc.Item(L(c.Req, "gid"));
			long car = L(c.Req, "cargid"), slot = L(c.Req, "carslot");
			JArray changed = new JArray();
			if (item != null)
			{
				if (car != 0)
					foreach (ItemRec old in c.Acc.items.Where(i => i != item && i.cargid == car && i.carslot == slot))
					{
						old.cargid = 0;
						old.carslot = 0;
						changed.Add(new JObject { ["gid"] = old.gid, ["cargid"] = 0, ["carslot"] = 0 });
					}
				item.cargid = car;
				item.carslot = car == 0 ? 0 : slot;
				changed.Add(new JObject { ["gid"] = item.gid, ["cargid"] = item.cargid, ["carslot"] = item.carslot });
			}
			c.Res["item"] = changed;
		}

		// itemdel.stack is what is left of the item after the sale (the client removes it at 0); the part's resale is paid.
		static void OnResellItem(Call c)
		{
			long gid = L(c.Req, "gid"), sold = Math.Max(1, L(c.Req, "stack"));
			ItemRec item = c.Acc.Item(gid);
			long left = item == null ? 0 : Math.Max(0, item.stack - sold);
			if (item != null)
				c.Acc.gold += c.State.Price(c.State.ItemResell, item.id) * (item.stack - left);
			if (item != null && left == 0)
				c.Acc.items.Remove(item);
			else if (item != null)
				item.stack = left;
			c.Res["itemdel"] = new JObject { ["gid"] = gid, ["stack"] = left };
		}

		// The shop entry becomes an item of that id (on the given car slot for decorations); the
		// I_expand_* entries widen the inventory, garage or friend list by 5 instead. Its price is taken.
		static void OnBuyShopItem(Call c)
		{
			string id = S(c.Req, "shopid");
			Account a = c.Acc;
			JObject item;
			c.State.Charge(a, id, false);
			if (id.StartsWith("I_expand_"))
			{
				if (id == "I_expand_inven") a.inven_size_add_cash += 5;
				else if (id == "I_expand_garage") a.garage_size_add_cash += 5;
				else if (id == "I_expand_friend") a.friend_count_add_cash += 5;
				item = new JObject { ["gid"] = 0, ["id"] = id, ["stack"] = 5, ["optionval"] = 0, ["cargid"] = 0, ["carslot"] = 0 };
			}
			else
			{
				ItemRec rec = AddItem(c, a, id, 1);
				rec.optionval = L(c.Req, "optionval");
				rec.cargid = L(c.Req, "cargid");
				rec.carslot = rec.cargid == 0 ? 0 : L(c.Req, "carslot");
				item = JObject.FromObject(rec);
			}
			c.Res["item"] = new JArray(item);
			c.Res["itemdel"] = new JArray();
		}
		#endregion

		#region Chat, messages, missions
		// Fire-and-forget for the sender; every other connection gets the line as a ChatRes push.
		static void OnChat(Call c)
		{
			c.Res["nickname"] = S(c.Req, "nickname");
			c.Res["chattext"] = S(c.Req, "chattext");
			c.Res["chattype"] = L(c.Req, "chattype");
			c.Others = (JObject)c.Res.DeepClone();
		}

		// A friend's gift: a message (type 0) in the friend's box carrying one stamina.
		static void OnSendMessagebox(Call c)
		{
			long no = L(c.Req, "FriendUserNo");
			Account other = c.State.ByUserNo(no);
			if (other != null)
				other.messages.Add(new MessageRec
				{
					gid = c.State.NewGid(),
					senderuserno = c.Acc.UserNo,
					sendername = c.Acc.nickname,
					cdate = GameState.NowMs(),
					msgtype = L(c.Req, "msgtype"),
					itemparam = "{\"stamina\":1}",
				});
			c.Acc.staminaDates[no] = GameState.NowMs();
		}

		// Taking a message: its gift (itemparam: mito / cash / stamina, or id+stack an item, or id+level a car)
		// goes to the account and into the reply; the message leaves the box.
		static void OnModifyMessagebox(Call c)
		{
			Account a = c.Acc;
			MessageRec msg = a.messages.FirstOrDefault(m => m.gid == L(c.Req, "gid"));
			long cash = 0, mito = 0, stamina = 0;
			JArray items = new JArray();
			JObject car = new JObject { ["gid"] = 0, ["id"] = "", ["level"] = 0 };
			if (msg != null)
			{
				a.messages.Remove(msg);
				JObject gift;
				try { gift = JObject.Parse(msg.itemparam); }
				catch (Exception) { gift = new JObject(); }
				if (gift["mito"] != null) a.gold += mito = L(gift, "mito");
				else if (gift["cash"] != null) a.diamond += cash = L(gift, "cash");
				else if (gift["stamina"] != null) a.stamina += stamina = L(gift, "stamina");
				else if (gift["stack"] != null) items.Add(JObject.FromObject(AddItem(c, a, S(gift, "id"), L(gift, "stack"))));
				else if (gift["level"] != null)
				{
					CarRec rec = AddCar(c, S(gift, "id"), L(gift, "level"));
					car = new JObject { ["gid"] = rec.gid, ["id"] = rec.id, ["level"] = rec.level };
				}
			}
			c.Res["cash"] = cash;
			c.Res["mito"] = mito;
			c.Res["stamina"] = stamina;
			c.Res["item"] = items;
			c.Res["car"] = car;
		}

		static void OnRewardMainMission(Call c)
		{
			MissionRec m = c.Acc.mainMissions.FirstOrDefault(x => x.missionid == S(c.Req, "missionid"));
			if (m != null)
				m.rewarded = 1;
			MissionReward r;
			c.State.MissionRewards.TryGetValue(S(c.Req, "missionid"), out r);
			r = r ?? new MissionReward();
			c.Acc.gold += r.mito;
			c.Acc.diamond += r.cash;
			c.Res["rewardmito"] = r.mito;
			c.Res["rewardcash"] = r.cash;
			c.Res["rewarditem"] = r.item == "" ? new JArray() : new JArray(JObject.FromObject(AddItem(c, c.Acc, r.item, 1)));
		}
		#endregion

		#region Stages
		// The race's stamina is taken; each item named (shop item ids) is used up by one where the account holds it,
		// else bought for its mito price; an event stage played before costs 1 cash; a friend's help is noted.
		static void OnStartStage(Call c)
		{
			Account a = c.Acc;
			string id = S(c.Req, "id");
			JArray used = new JArray();
			long mito = 0, cash = 0;
			long[] price;
			foreach (JToken t in (c.Req["item"] as JArray) ?? new JArray())
			{
				ItemRec item = a.items.FirstOrDefault(i => i.id == (string)t && i.stack > 0);
				if (item == null)
				{
					mito += c.State.Prices.TryGetValue((string)t, out price) ? price[0] : 0;
					continue;
				}
				item.stack = Math.Max(0, item.stack - 1);
				if (item.stack == 0)
					a.items.Remove(item);
				used.Add(new JObject { ["gid"] = item.gid, ["stack"] = item.stack });
			}
			if (a.eventStages.Any(s => s.id == id && s.state != 0))
				cash = 1;
			long stamina;
			c.State.StageStamina.TryGetValue(id, out stamina);
			a.stamina = Math.Max(0, a.stamina - stamina);
			a.gold -= mito;
			a.diamond -= cash;
			long helper = L(c.Req, "friendhelp");
			if (helper != 0)
				a.helpDates[helper] = GameState.NowMs();
			c.Res["id"] = id;
			c.Res["item"] = used;
			c.Res["price_mito"] = mito;
			c.Res["price_cash"] = cash;
			c.Res["friendpoint"] = a.friendpoint;
		}

		// The race's result comes back with the stored best; the mito collected is paid, and exp is point / 100.
		// The stage is recorded as cleared (2) or played (3, "uncleared").
		static void OnEndStage(Call c)
		{
			Account a = c.Acc;
			string id = S(c.Req, "id");
			JObject r = (c.Req["result"] as JObject) ?? new JObject();
			long point = L(r, "point"), cleared = L(r, "questsuccess");
			StageRec stage = a.stages.FirstOrDefault(s => s.id == id);
			if (stage == null)
				a.stages.Add(stage = new StageRec { id = id, state = 3 });
			if (cleared == 1)
				stage.state = 2;
			stage.cdate = GameState.NowMs();
			long best;
			string key = "best." + id;
			string stored;
			best = a.data.TryGetValue(key, out stored) && long.TryParse(stored, out best) ? Math.Max(best, point) : point;
			a.data[key] = best.ToString();
			a.rankscore = Math.Max(a.rankscore, point);
			a.rankdistance = Math.Max(a.rankdistance, L(r, "distance"));
			a.rankhuvkill += L(r, "huvkillcnt");

			long mito = Math.Max(0, L(r, "mito")), exp = Math.Max(0, point / 100);
			a.gold += mito;
			CharacterRec ch = a.Character(a.curcharacter);
			if (ch != null)
				ch.exp += exp;
			c.Res["id"] = id;
			c.Res["result"] = new JObject
			{
				["point"] = point,
				["bestpoint"] = best,
				["distance"] = L(r, "distance"),
				["huvkillcnt"] = L(r, "huvkillcnt"),
				["crashcnt"] = L(r, "crashcnt"),
				["driftcntperfect"] = L(r, "driftcntperfect"),
				["driftcntgood"] = L(r, "driftcntgood"),
				["driftcntbad"] = L(r, "driftcntbad"),
				["questsuccess"] = cleared == 1 ? 1 : 2,
				["bonuspoint"] = 0,
			};
			c.Res["reward"] = new JObject { ["mito"] = mito, ["cash"] = 0, ["exp"] = exp, ["boxreward"] = PayBoxRewards(c) };
		}
		#endregion
	}
}
