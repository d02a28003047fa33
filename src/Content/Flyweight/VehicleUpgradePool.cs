/*
 * Loads the car upgrade table, grouping rows by ID into one VehicleUpgrade each. It also tracks in
 * mMax the largest stats seen across all upgrade levels. Awake resets mMax before DoLoad runs Load
 * and Link. Each VehicleUpgrade's Link calls Append once per level, so max holds every level only
 * after Link has finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class VehicleUpgradePool : TableLoaderSingle<VehicleUpgradePool>
	{
		private SortedDictionary<string, VehicleUpgrade> list;
		private Status mMax;

		public Status max { get { return mMax; } }

		public override int Count
		{
			get { return (list == null) ? 0 : list.Count; }
		}
		
		private void Awake()
		{
			list = new SortedDictionary<string, VehicleUpgrade>();
			paths.Add("Table/Server/CarUpgrade");

			mMax = new Status();
			mMax.Clear();
			DoLoad(Load, Link);
		}

		protected override void _OnDestroy()
		{
			if (list != null)
			{
				foreach (KeyValuePair<string, VehicleUpgrade> pair in list)
				{
					VehicleUpgrade flyweight = pair.Value;
					
					flyweight.Dispose();
				}
				list.Clear();
				list = null;
			}
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			if (list == null || list.Count == 0)
			{
				Evaluation.ASSERT(false, "[DC] flyweight list is empty.");
				yield break;
			}
			foreach (KeyValuePair<string, VehicleUpgrade> pair in list)
			{
				VehicleUpgrade flyweight = pair.Value;
				
				yield return flyweight;
			}
		}

		public bool Get(string ID, out VehicleUpgrade entity)
		{
			if (list.TryGetValue(ID, out entity) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find vehicle upgrade : " + ID);
				return false;
			}
			return true;
		}

		public void Append(Status stat)
		{
			// Each call folds one level's combined stats into the running maximum through
			// Utility.MaximizeStat.
			mMax = Utility.MaximizeStat(mMax, stat);
		}

		void Load(CSVRow row)
		{
			VehicleUpgrade item = null;
			// row.ID picks the group. The first row of an ID creates and stores the
			// VehicleUpgrade, and later rows add a level to that same object; for example, three
			// rows for one car give one entry with MaxLevel 3.
			if (list.TryGetValue(row.ID, out item) == false)
			{
				item = new VehicleUpgrade();
				item.Load(row);
				list.Add(item.ID, item);
			}
			else
			{
				item.Load(row);
			}		
		}
		
		void Link()
		{
			foreach (VehicleUpgrade flyweight in this)
				flyweight.Link();
		}
	}
}
