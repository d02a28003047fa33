/*
 * Loads the tutorial table into a dictionary sorted by ID. As rows arrive, it chains each Tutorial
 * to the one loaded just before it through prev and next. Awake passes Load and Link to DoLoad.
 * GetFirst returns the entry with the smallest ID in sorted key order. Count reports 0 whatever
 * was loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Delegator = RALNEZO.Delegator;

namespace RALNEZO.Content.Flyweight
{
	public class TutorialPool : TableLoaderSingle<TutorialPool>
	{
		private SortedDictionary<string, Tutorial> listStr;
		public override int Count { get { return 0; } }
		
		private void Awake()
		{
			listStr = new SortedDictionary<string, Tutorial>();
			paths.Add("Table/Server/Tutorial");
			DoLoad(Load, Link);
		}

		/// <summary>
		/// 최초 튜토리얼을 얻어옵니다.
		/// </summary>
		public Tutorial GetFirst()
		{
			// Stays null when listStr holds nothing; otherwise the loop stops after the first pair
			// in key order.
			Tutorial _ret = null;

			foreach (KeyValuePair<string, Tutorial> pair in listStr)
			{
				_ret = pair.Value;
				break;
			}

			return _ret;
		}

		protected override void _OnDestroy()
		{
			if (listStr != null)
			{
				foreach (KeyValuePair<string, Tutorial> pair in listStr)
				{
					Tutorial flyweight = pair.Value;
					
					flyweight.Dispose();
				}
				listStr.Clear();
				listStr = null;
			}
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			if (listStr == null || listStr.Count == 0)
			{
				Evaluation.ASSERT(false, "[DC] flyweight list is empty.");
				yield break;
			}
			foreach (KeyValuePair<string, Tutorial> pair in listStr)
			{
				Tutorial flyweight = pair.Value;
				
				yield return flyweight;
			}
		}
		
		
		public bool Get(string ID, out Tutorial flyweight)
		{
			if (listStr.TryGetValue(ID, out flyweight) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find Tutorial : " + ID);
				return false;
			}
			return true;
		}
		
		void Load(CSVRow row)
		{
			Tutorial flyweight = new Tutorial();
			flyweight.Load(row);
			
			// Check duplicate
			if(listStr.ContainsKey(flyweight.ID))
			{
				// The assert only reports the duplicate. Add below still throws for the repeated
				// ID, so that row is never chained.
				Evaluation.ASSERT(false, "[DC] already existing Tutorial : " + flyweight.ID);
			}

			listStr.Add(flyweight.ID, flyweight);

            // Here prev is the field declared below and holds the last row loaded. For example,
            // rows A, B and C give A.next = B, B.prev = A, B.next = C, and A has no prev.
            if (prev != null)
            {
                prev.next = flyweight;
                flyweight.prev = prev;
            }

            prev = flyweight;
		}

        /// <summary>
        /// Carries the last loaded Tutorial from one Load call to the next.
        /// </summary>
        Tutorial prev;

		void Link()
		{
			foreach (Tutorial flyweight in this)
				flyweight.Link();
		}
	}
}
