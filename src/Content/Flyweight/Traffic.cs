/*
 * Holds one traffic car row: a display name, a support flag and a Status of four abstract stats.
 * Load accepts two table layouts. When a stat_speed column is present it reads the stat_-prefixed
 * columns, otherwise it reads plain speed, accel, crash and boost. Either way each value passes
 * through an int before landing in Status.
 */
namespace RALNEZO.Content.Flyweight
{
	public class Traffic : IFlyweight
	{
		protected bool support; // UI에 표시되기 위해 필요한 정보
		protected string name = string.Empty; // UI에 표시될 때 필요한 정보
		protected Status stat = new Status(); // 차량 성능
		
		public string Name { get { return name; } }
		public bool Support { get { return support; } }
		public Status Stat { get { return stat; } }

		/// <summary>
		/// no guaranteed parameter.
		/// </summary>
		public Traffic() {}
		public override void Dispose() {}
		public static TrafficPool POOL
		{
			get { return TrafficPool.Inst; }
		}
		
		public void Load(CSVRow row)
		{
			// A new Status per Load replaces the one from the field initializer.
			stat = new Status();

			row.Get("id", out id);
			row.Get("idnum", out idNum);
			row.Get("name", out name);
			row.Get("support", out support);

			// This runs inside Load, so the warning is logged once per loaded row.
			Dev.Log.Warning("[DC] 테이블 신구버전 호환코드. 신형 테이블 확인하고 코드에 반영할 것. ");
			int tmp;
			if (row.IsExist("stat_speed"))
			{
				row.Get("stat_speed", out tmp);
				stat.speedAbstract = tmp;
				row.Get("stat_accel", out tmp);
				stat.accelAbstract = tmp;
				row.Get("stat_crash", out tmp);
				stat.crashAbstract = tmp;
				row.Get("stat_boost", out tmp);
				stat.boostAbstract = tmp;
			}
			else
			{
				row.Get("speed", out tmp);
				stat.speedAbstract = tmp;
				row.Get("accel", out tmp);
				stat.accelAbstract = tmp;
				row.Get("crash", out tmp);
				stat.crashAbstract = tmp;
				row.Get("boost", out tmp);
				stat.boostAbstract = tmp;
			}
		}

		public void Link(){}
	}
}
