// Stand-in for the game server: the shop's part (gacha seasons, garage room for a draw).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servers
{
	public static partial class GameHandlers
	{
		// NotEnoughGarage (-465) when the draw's cars do not fit: a garage holds 10 cars and the slots bought.
		static bool GarageFull(Account a, int cars)
		{
			return a.cars.Count + cars > 10 + a.garage_size_add_mito + a.garage_size_add_cash;
		}
	}

	public partial class GameState
	{
		// Gacha seasons follow one another from GachaSeasonStart, each GachaSeasonLength ms long, numbered from 1. The
		// first began half an hour ago: the client's countdown (minutes and seconds of the time left) is far from 00:00.
		public long GachaSeasonStart = NowMs() - 30 * 60 * 1000;
		public long GachaSeasonLength = 7L * 24 * 3600 * 1000;

		public long CurrentGachaSeason()
		{
			return Math.Max(0, NowMs() - GachaSeasonStart) / GachaSeasonLength + 1;
		}

		// GachaListRes.Seasons: the season's end and its prizes, the catalog's cars from the season's place on.
		public JObject GachaSeason(long id)
		{
			JArray list = new JArray(CarIds.Select((car, i) => new JObject { ["car_id"] = CarIds[(int)((i + id - 1) % CarIds.Count)], ["level"] = 1 }));
			return new JObject
			{
				["seasoninfo"] = new JObject { ["season_id"] = id, ["endtime"] = GachaSeasonStart + id * GachaSeasonLength },
				["listcash"] = list,
				["listmito"] = list.DeepClone(),
			};
		}
	}
}
