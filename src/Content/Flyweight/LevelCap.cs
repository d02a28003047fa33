/*
 * Loads the experience table into one LevelCap flyweight, and answers level and experience queries
 * through a singleton pool. Rows are appended in load order, and a level's row is found by
 * position, not by its level column, so the table must list levels 1, 2, 3 and so on in order.
 * Cumulative totals drive CalcLevel, and the previous level's total drives CalcLocalExp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evaluation = RALNEZO.Evaluation; // Use Assert const;
using Delegator = RALNEZO.Delegator; // Use functor class

namespace RALNEZO.Content.Flyweight {
	public class LevelCap : IFlyweight {
		public struct Level {
			public int level;
			public long localCapacity;
			public long totalCapacity;
		}
		
		/// <summary>
		/// The 100 is only the initial capacity; MaxLevel is the number of rows actually loaded.
		/// </summary>
		private List<Level> levelCap = new List<Level>(100);
		/// <summary>
		/// Clamps the request into 1..MaxLevel before indexing. With 100 rows, Get(0) reads row 0
		/// and Get(150) reads row 99. With no rows loaded, even the clamped index 0 is out of
		/// range.
		/// </summary>
		public Level Get(int level) {
			if (level < 1)
				level = 1;
			else if (MaxLevel < level) {
				level = MaxLevel;
			}
			
			return levelCap [level - 1];
		}

		/// <summary>
		/// Scans upward from baseLevel to the first level whose cumulative total exceeds totalExp,
		/// stopping at MaxLevel. For example, with totals 100, 300 and 600 and 350 exp from level
		/// 1, the result is 3.
		/// </summary>
		public int CalcLevel(int baseLevel, long totalExp) {
			int maxLv = MaxLevel;
			
			// Returning early at the cap skips the scan. A baseLevel above the cap also skips the
			// loop and comes back unchanged.
			if (baseLevel == maxLv)
				return baseLevel;
			
			for (; baseLevel < maxLv; ++baseLevel) {
				if (Get (baseLevel).totalCapacity > totalExp)
					break;
			}
			
			return baseLevel;
		}

		public long CalcLocalExp(int level, long totalExp) {
			int baseLv = level - 1;

			if (baseLv < 1)
				return totalExp;

			// Experience gained within the current level: the total minus the previous level's
			// cumulative total. With totals 100, 300 and 600, level 3 and 350 exp give 50. Level 1
			// returns totalExp unchanged, and a negative difference is clamped to 0.
			long newVal = totalExp - Get (baseLv).totalCapacity;
			
			return newVal < 0 ? 0 : newVal;
		}
		public int MaxLevel { get { return levelCap.Count; } }

		public override void Dispose() {
		}

		public static LevelCapPool POOL { get { return LevelCapPool.Inst; } }

		public void Load(CSVRow row) {
			Level cap;
			cap = new Level ();
			row.Get ("level", out cap.level);
			row.Get ("need_exp", out cap.localCapacity);
			row.Get ("total_exp", out cap.totalCapacity);
			
			levelCap.Add (cap);
		}

		public void Link() {
		}
	}

	public class LevelCapPool : TableLoaderSingle<LevelCapPool> {
		LevelCap levelCap = new LevelCap();
		/// <summary>
		/// The pool wraps a single flyweight, so Count is 1 and the enumerator yields that one
		/// LevelCap.
		/// </summary>
		public override int Count { get { return 1; } }
		public int MaxLevel { get { return levelCap.MaxLevel; } }

		void Awake ()	{
			paths.Add ("Table/Server/ExpLevel");
			this.DoLoad (new Delegator.CSV(Load), new Delegator.VOID(Link));
		}

		protected override void _OnDestroy () {
			levelCap = null;
		}

		public LevelCap.Level Get(int level) {
			return levelCap.Get(level);
		}

		public int CalcLevel(int baseLevel, long totalExp) {
			return levelCap.CalcLevel(baseLevel, totalExp);
		}

		public long CalcLocalExp(int level, long totalExp) {
			return levelCap.CalcLocalExp(level, totalExp);
		}

		// Iterator
		public override IEnumerator GetEnumerator () {
			yield return levelCap;
		}

		/// <summary>
		/// Every row goes into the same LevelCap, appended in file order.
		/// </summary>
		void Load(CSVRow row) {
			levelCap.Load(row);
		}

		void Link() {
			levelCap.Link();
		}
	}
}	// namespace : RALNEZO.Content.Flyweight
