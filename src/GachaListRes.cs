using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Reply to GachaListReq, with message code 832: the current season, then the next one (whose
	/// season_id is 0 when none is planned).
	/// </summary>
	public class GachaListRes : IEvent
	{
		public long type;
		public long errorcode;
		public long context;
		public List<Seasons> seasons = new List<Seasons>();

		public GachaListRes()
		{
		}

		public override void Init()
		{
			// Packets are created per message and never kept in the pool.
			Singleton<SimplePool<GachaListRes>>.Inst.limit = 0;

			type = 832L;
			errorcode = 0L;
			context = 0L;
			seasons.Clear();
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<GachaListRes>>.Inst.Release(this);
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(GachaListRes), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(GachaListRes), handler);
		}

		/// <summary>
		/// One season and the prizes of its cash and mito machines.
		/// </summary>
		public class Seasons
		{
			public Seasoninfo seasoninfo = new Seasoninfo();
			public List<Listcash> listcash = new List<Listcash>();
			public List<Listmito> listmito = new List<Listmito>();

			public Seasons()
			{
			}

			public void Init()
			{
				if (seasoninfo != null)
				{
					seasoninfo.Init();
				}
				listcash.Clear();
				listmito.Clear();
			}
		}

		/// <summary>
		/// endtime is in milliseconds since 1970.
		/// </summary>
		public class Seasoninfo
		{
			public long season_id;
			public long endtime;

			public Seasoninfo()
			{
			}

			public void Init()
			{
				season_id = 0L;
				endtime = 0L;
			}
		}

		/// <summary>
		/// A cash machine prize; a level of 0 marks an item rather than a car.
		/// </summary>
		public class Listcash
		{
			public string car_id;
			public long level;

			public Listcash()
			{
			}

			public void Init()
			{
				car_id = string.Empty;
				level = 0L;
			}
		}

		/// <summary>
		/// A mito machine prize; a level of 0 marks an item rather than a car.
		/// </summary>
		public class Listmito
		{
			public string car_id;
			public long level;

			public Listmito()
			{
			}

			public void Init()
			{
				car_id = string.Empty;
				level = 0L;
			}
		}
	}
}
