/*
 * Collects the per-level upgrade rows of one character: each row with the same id appends a Level
 * holding raw stats and two skill names. Link turns the skill names into Option.Value objects,
 * records the highest-valued skill in each slot, and feeds each level's combined stat into the
 * pool's running maximum. Get and MaxLevel use list position, so levels follow the order in which
 * rows were read, not the level column.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight {
	/// <summary>
	/// CharacterUpgrade
	/// </summary>
	public class CharacterUpgrade : IFlyweight {
		/// <summary>
		/// Level
		/// </summary>
		public struct Level {
			public int level;
			public Option.Value skill1;
			public Option.Value skill2;
			public Status statRaw;
			public string skillTmp1;
			public string skillTmp2;

			/// <summary>
			/// Starts from statRaw and appends both skill stats; skill1 and skill2 are set only
			/// once Link has run.
			/// </summary>
			public Status statWithSkill {
				get {
					Status stat = statRaw;
					stat.Append( skill1.Stat );
					stat.Append( skill2.Stat );
					return stat;
				}
			}
		}

		protected string name;
		public string Name { get { return name; } }
		protected List<Level> levels;
		/// <summary>
		/// 1-based: Get(1) returns levels[0]. Passing 0, or a level above MaxLevel, makes the List
		/// indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public Level Get( int level ) { return levels[level-1]; }
		public int MaxLevel { get { return levels.Count; } }
		protected Option.Value maxSkill1 = new Option.Value();
		public Option.Value MaxSkill1 { get { return maxSkill1; } }
		protected Option.Value maxSkill2 = new Option.Value();
		public Option.Value MaxSkill2 { get { return maxSkill2; } }

		public override void Dispose() {
			if( null != levels ) {
				levels.Clear();
				levels = null;
			}
		}

		public static CharacterUpgradePool POOL { get { return TableLoaderSingle<CharacterUpgradePool>.Inst; } }

		public void Load( CSVRow row ) {
			row.Get( "id", out id );
			row.Get( "name", out name );

			Level level = new Level();
			createLevel( ref level, row );
			if( null == levels )
				levels = new List<Level>();
			levels.Add( level );
		}

		private void createLevel( ref Level refLevel, CSVRow row ) {
			row.Get( "skill1", out refLevel.skillTmp1 );
			row.Get( "skill2", out refLevel.skillTmp2 );
			row.Get( "level", out refLevel.level );

			// Raw stats come from the speed, accel, crash and boost columns into their Abstract
			// fields; val is reused for each read.
			refLevel.statRaw = new Status();
			int val;
			row.Get( "speed", out val );
			refLevel.statRaw.speedAbstract = val;
			row.Get( "accel", out val );
			refLevel.statRaw.accelAbstract = val;
			row.Get( "crash", out val );
			refLevel.statRaw.crashAbstract = val;
			row.Get( "boost", out val );
			refLevel.statRaw.boostAbstract = val;
		}

		public void Link() {
			for( int i = 0; i < levels.Count; ++i ) {
				// Level is a struct, so this is a copy; writing it back to levels[i] below is what
				// keeps the resolved skills.
				Level level = levels[i];

				level.skill1 = new Option.Value( level.skillTmp1 );
				level.skillTmp1 = null;

				level.skill2 = new Option.Value( level.skillTmp2 );
				level.skillTmp2 = null;

				levels[i] = level;

				// While a slot has no optionFly, it takes this level's skill. After that, only a
				// strictly higher value replaces it, so on a tie the earlier level wins.
				if( null == maxSkill1.optionFly )
					maxSkill1 = level.skill1;
				else if( maxSkill1.value < level.skill1.value )
					maxSkill1 = level.skill1;

				if( null == maxSkill2.optionFly )
					maxSkill2 = level.skill2;
				else if( maxSkill2.value < level.skill2.value )
					maxSkill2 = level.skill2;

				// Folds this level's combined stat into the pool-wide maximum; this needs the pool
				// instance to exist.
				TableLoaderSingle<CharacterUpgradePool>.Inst.Append( level.statWithSkill );
			}
		}
	}
}
