// Stand-in for the game server: the friends area's reward tiers and gifts (recommendations, Facebook invites, the
// friend-point gift box). The tiers and gifts come from tables the server does not hold: each is a list here that a
// test may set; a reward claimed goes to the mailbox as a message.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Call = Servers.GameServer.Call;

namespace Servers
{
	public partial class Account
	{
		// The facebook ids this account invited, and the tiers (id_cnt) it has claimed.
		public List<string> invited = new List<string>();
		public List<long> recommendRewarded = new List<long>();
		public List<long> inviteRewarded = new List<long>();
	}

	public partial class GameState
	{
		// Five reward tiers (id_cnt -> rewardstr, a message's itemparam) for recommendations and for invites.
		public readonly List<KeyValuePair<long, string>> RewardTiers = new List<KeyValuePair<long, string>>
		{
			new KeyValuePair<long, string>(1, "{\"mito\":1000}"),
			new KeyValuePair<long, string>(5, "{\"cash\":10}"),
			new KeyValuePair<long, string>(10, "{\"stamina\":5}"),
			new KeyValuePair<long, string>(20, "{\"mito\":5000}"),
			new KeyValuePair<long, string>(30, "{\"cash\":50}"),
		};

		// The friend-point gift box's gifts, given in turn (rewardtype 0 stamina, 1 item, 2 car, 3 mito, 4 cash).
		public readonly List<string> FriendPointGifts = new List<string>
		{
			"{\"rewardtype\":3,\"mito\":100}",
			"{\"rewardtype\":0,\"stamina\":1}",
			"{\"rewardtype\":1,\"id\":\"I_cs_turbo\",\"stack\":1}",
			"{\"rewardtype\":2,\"id\":\"car_hatch01\",\"level\":1}",
			"{\"rewardtype\":4,\"cash\":1}",
		};
		public int nextFriendPointGift;
	}

	public static partial class GameHandlers
	{
		#region Recommendations and invites
		static JArray Tiers(Call c, List<long> rewarded)
		{
			return new JArray(c.State.RewardTiers.Select(t => new JObject { ["id_cnt"] = t.Key, ["rewardstr"] = t.Value, ["state"] = rewarded.Contains(t.Key) ? 1 : 0 }));
		}

		// The tier's reward goes to the mailbox once, as a system (GM) message.
		static void ClaimTier(Call c, List<long> rewarded)
		{
			long id = L(c.Req, "id_cnt");
			KeyValuePair<long, string> tier = c.State.RewardTiers.FirstOrDefault(t => t.Key == id);
			if (tier.Value == null || rewarded.Contains(id))
				return;
			rewarded.Add(id);
			c.Acc.messages.Add(new MessageRec { gid = c.State.NewGid(), sendername = "GM", cdate = GameState.NowMs(), msgtype = 1, itemparam = tier.Value });
		}

		static void OnRecommendedCount(Call c)
		{
			c.Res["cnt"] = c.State.Accounts.Count(a => a.recommender != "" && a.recommender == c.Acc.nickname);
			c.Res["rewarded"] = Tiers(c, c.Acc.recommendRewarded);
		}

		static void OnFacebookInvite(Call c)
		{
			string id = S(c.Req, "facebookid");
			if (id != "" && !c.Acc.invited.Contains(id))
				c.Acc.invited.Add(id);
		}

		static void OnFacebookInviteCount(Call c)
		{
			c.Res["cnt"] = c.Acc.invited.Count;
			c.Res["rewarded"] = Tiers(c, c.Acc.inviteRewarded);
		}
		#endregion

		// The next gift in turn; friend points are charged as the client charges them (100, down to 0).
		static void OnBuyFriendPointItem(Call c)
		{
			Account a = c.Acc;
			string gift = c.State.FriendPointGifts[c.State.nextFriendPointGift++ % c.State.FriendPointGifts.Count];
			JObject g = JObject.Parse(gift);
			a.friendpoint = System.Math.Max(0, a.friendpoint - 100);
			switch (L(g, "rewardtype"))
			{
				case 0: a.stamina += L(g, "stamina"); break;
				case 1: AddItem(c, a, S(g, "id"), L(g, "stack")); break;
				case 2: AddCar(c, S(g, "id"), L(g, "level")); break;
				case 3: a.gold += L(g, "mito"); break;
				case 4: a.diamond += L(g, "cash"); break;
			}
			c.Res["item"] = new JArray(new JObject { ["rewardstr"] = gift });
		}
	}
}
