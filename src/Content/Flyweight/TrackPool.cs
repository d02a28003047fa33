/*
 * Loads the track table into two sorted dictionaries that share the same Track objects, one keyed
 * by numeric ID and one by string ID. Awake creates both maps and hands Load and Link to DoLoad.
 * Load adds every row to both maps. Link then calls each Track's Link through the enumerator,
 * which walks the numeric map in ascending order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class TrackPool : TableLoaderSingle<TrackPool>
	{
		private SortedDictionary<int, Track> listInt;
		private SortedDictionary<string, Track> listStr;
		public override int Count
		{
			get { return (listInt == null) ? 0 : listInt.Count; }
		}

		private void Awake()
		{
			listInt = new SortedDictionary<int, Track>();
			listStr = new SortedDictionary<string, Track>();
			paths.Add("Table/Server/TrackList");
			DoLoad(Load, Link);
		}

		protected override void _OnDestroy()
		{
			// Both maps hold the same objects, so Dispose runs once per Track through listStr, and
			// listInt is cleared under the same check.
			if (listStr != null)
			{
				foreach (KeyValuePair<string, Track> pair in listStr)
				{
					Track flyweight = pair.Value;
					
					flyweight.Dispose();
				}
				listStr.Clear();
				listStr = null;

				listInt.Clear();
				listInt = null;
			}
		}

		public override System.Collections.IEnumerator GetEnumerator()
		{
			if (listInt == null || listInt.Count == 0)
			{
				Evaluation.ASSERT(false, "[DC] flyweight list is empty.");
				yield break;
			}
			foreach (KeyValuePair<int, Track> pair in listInt)
			{
				Track flyweight = pair.Value;
				
				yield return flyweight;
			}
		}


		public bool Get(string ID, out Track track)
		{
			if (listStr.TryGetValue(ID, out track) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find track : " + ID);
				return false;
			}
			return true;
		}

		public bool Get(int IDnum, out Track track)
		{
			if (listInt.TryGetValue(IDnum, out track) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find track : " + IDnum);
				return false;
			}
			return true;
		}
		
		void Load(CSVRow row)
		{
			Track item = new Track();
			item.Load(row);
			
			// A repeated idnum or id makes Add throw, so rows must be unique on both columns.
			listInt.Add(item.IDNum, item);
			listStr.Add(item.ID, item);
		}
		
		void Link()
		{
			foreach (Track flyweight in this)
				flyweight.Link();
		}
	}
}
