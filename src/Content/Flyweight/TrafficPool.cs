/*
 * Loads the traffic car table into one dictionary sorted by string ID. Awake registers the path
 * and passes Load and Link to DoLoad. Load creates one Traffic per row, and Link calls each
 * Traffic's Link through GetEnumerator. GetEnumerator asserts and yields nothing while the map is
 * missing or empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class TrafficPool : TableLoaderSingle<TrafficPool>
	{
		private SortedDictionary<string, Traffic> listStr;
		public override int Count
		{
			get { return (listStr == null) ? 0 : listStr.Count; }
		}
		
		private void Awake()
		{
			listStr = new SortedDictionary<string, Traffic>();
			paths.Add("Table/Server/TrafficCarList");
			DoLoad(Load, Link);
		}

		protected override void _OnDestroy()
		{
			if (listStr != null)
			{
				foreach (KeyValuePair<string, Traffic> pair in listStr)
				{
					Traffic flyweight = pair.Value;
					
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
			foreach (KeyValuePair<string, Traffic> pair in listStr)
			{
				Traffic flyweight = pair.Value;
				
				yield return flyweight;
			}
		}
		
		
		/// <summary>
		/// On a missing ID this asserts and returns false, and traffic is left null by TryGetValue.
		/// </summary>
		public bool Get(string ID, out Traffic traffic)
		{
			if (listStr.TryGetValue(ID, out traffic) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find huv traffic : " + ID);
				return false;
			}
			return true;
		}
		
		void Load(CSVRow row)
		{
			Traffic item = new Traffic();
			item.Load(row);
			
			// A repeated ID makes SortedDictionary.Add throw.
			listStr.Add(item.ID, item);
		}
		
		void Link()
		{
			foreach (Traffic flyweight in this)
				flyweight.Link();
		}
	}
}
