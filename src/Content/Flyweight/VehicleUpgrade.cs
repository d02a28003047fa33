/*
 * Collects every upgrade level of one car. Each table row with the same ID adds a Level to levels,
 * in row order. Link turns each level's raw skill text into an Option.Value and keeps the
 * highest-valued skill as maxSkill. It also reports each level's combined stats to
 * VehicleUpgradePool, which tracks the largest values across all cars.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class VehicleUpgrade : IFlyweight
	{
		public struct Level
		{
			public int idNum;

			public int level;

			public int upgradeMito;
			public int resellMito;

			public Option.Value skill;
			public string skillTmp;

			public Status statRaw;
			/// <summary>
			/// Computed on every read from statRaw and the skill's Stat through Append; it is not
			/// stored in the struct.
			/// </summary>
			public Status statWithSkill { get { Status stat = skill.Stat; Status ss = statRaw; ss.Append(stat); return ss; } }
		}
		
		protected string name;
		protected List<Level> levels;
		
		protected Option.Value maxSkill = new Option.Value();
		
		public string Name					{ get { return name; } }
		/// <summary>
		/// Level numbers start at 1: Get(1) returns levels[0] and Get(MaxLevel) the last, so 0 or
		/// anything above MaxLevel is out of range.
		/// </summary>
		public Level Get(int level)					{ return levels[level - 1]; }
		public int MaxLevel					{ get { return levels.Count; } }
		public Option.Value MaxSkill		{ get { return maxSkill; } }
		
		public override void Dispose()
		{
			if (levels != null) // Dispose() 최초 실행시 var가 null.
			{
				levels.Clear();
				levels = null;
			}
		}
		
		public static VehicleUpgradePool POOL { get { return VehicleUpgradePool.Inst; } }
		
		public void Load(CSVRow row)
		{
			row.Get("id", out id);
			row.Get("name", out name);

			Level level = new Level();
			CreateLevel(ref level, row);
			// levels is created on the first row only. Later rows with the same ID, passed in
			// again by VehicleUpgradePool, append to it, while id and name are overwritten each
			// time.
			if (levels == null)
				levels = new List<Level>();

			levels.Add(level);
		}

		private void CreateLevel(ref Level refLevel, CSVRow row)
		{
			row.Get("idnum", out refLevel.idNum);
			row.Get("skill", out refLevel.skillTmp);
			row.Get("level", out refLevel.level);
			row.Get("upgrade", out refLevel.upgradeMito);
			row.Get("resell", out refLevel.resellMito);

			refLevel.statRaw = new Status();
			int stat;
			row.Get("speed", out stat);
			refLevel.statRaw.speedAbstract = stat;
			row.Get("accel", out stat);
			refLevel.statRaw.accelAbstract = stat;
			row.Get("crash", out stat);
			refLevel.statRaw.crashAbstract = stat;
			row.Get("boost", out stat);
			refLevel.statRaw.boostAbstract = stat;
		}
		
		public void Link()
		{
			for (int i = 0; i < levels.Count; ++i)
			{
				// Level is a struct, so the skill is set on a copy and the copy is written back
				// into levels[i].
				Level tLevel = levels[i];
				tLevel.skill = new Option.Value(tLevel.skillTmp);
				levels[i] = tLevel;
				tLevel.skillTmp = null;

                // While maxSkill's optionFly is null, the level's skill is taken as is. After
                // that, only a strictly higher value replaces it: values 3, 5, 5 keep the first 5.
                if (maxSkill.optionFly == null)
                {
                    maxSkill = tLevel.skill;
                }
                else if (maxSkill.value < tLevel.skill.value)
                    maxSkill = tLevel.skill;

				POOL.Append(tLevel.statWithSkill);
			}
		}
		
	}
}
