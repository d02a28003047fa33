/*
 * Loads the user car table into two sorted dictionaries that share the same Vehicle objects, one
 * keyed by numeric ID and one by string ID. Awake passes Load and Link to DoLoad. Load adds every
 * row to both maps. Link calls each Vehicle's Link through the enumerator, which walks the numeric
 * map in ascending order. Lookups by string ID come in two forms: an out parameter and a returned
 * value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class VehiclePool : TableLoaderSingle<VehiclePool>
	{
		private SortedDictionary<int, Vehicle> listInt; // Key : IDnum
		private SortedDictionary<string, Vehicle> listStr; // Key : ID
		public override int Count
		{
			get { return (listInt == null) ? 0 : listInt.Count; }
		}
		
		private void Awake()
		{
			listInt = new SortedDictionary<int, Vehicle>();
			listStr = new SortedDictionary<string, Vehicle>();
			paths.Add("Table/Server/UserCarList");
			DoLoad(Load, Link);
		}

		protected override void _OnDestroy()
		{
			// Both maps hold the same objects, so Dispose runs once per Vehicle through listStr,
			// and listInt is cleared under the same check.
			if (listStr != null)
			{
				foreach (KeyValuePair<string, Vehicle> pair in listStr)
				{
					Vehicle flyweight = pair.Value;
					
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
			foreach (KeyValuePair<int, Vehicle> pair in listInt)
			{
				Vehicle flyweight = pair.Value;
				
				yield return flyweight;
			}
		}
		
		
		public bool Get(string ID, out Vehicle vehicle)
		{
			if (listStr.TryGetValue(ID, out vehicle) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find vehicle : " + ID);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 메서드 오버로드 변경. 코드 수정 최소화하와 함수명/매개변수는 유지할 것.
		///  
		/// 성능에 부담을 줄 수 있어 조금 아쉽지만
		/// 코드 불안정을 막는 방향으로 갑니다...
		/// </summary>
		public Vehicle Get(string ID)
		{
			// Gives null instead of false on a missing ID, after the same assert as the out form.
			Vehicle vehicle = null;
			if (listStr.TryGetValue(ID, out vehicle) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find vehicle : " + ID);
				return null;
			}
			return vehicle;
		}
				
		public bool Get(int IDnum, out Vehicle vehicle)
		{
			if (listInt.TryGetValue(IDnum, out vehicle) == false)
			{
				Evaluation.ASSERT(false, "[DC] Cannot find vehicle : " + IDnum);
				return false;
			}
			return true;
		}
		
		void Load(CSVRow row)
		{
			Vehicle item = new Vehicle();
			item.Load(row);
			
			// A repeated idnum makes the first Add throw. If only the id repeats, the Vehicle is
			// already in listInt when listStr.Add throws, so the two maps end up different sizes.
			listInt.Add(item.IDNum, item);
			listStr.Add(item.ID, item);
		}
		
		void Link()
		{
			foreach (Vehicle flyweight in this)
				flyweight.Link();
		}
	}
}
