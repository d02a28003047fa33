/*
 * Holds rows indexed two ways, by numeric id and by string id. Add keeps both dictionaries in step
 * and refuses a row whose number or string already exists. Find looks up either index and returns
 * null when the row is absent. Enumeration and Trace walk the numeric index. Dispose disposes
 * every row and nulls both dictionaries, so the table cannot be used afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace RALNEZO
{
	public class CSV
	{
		Dictionary<string, CSVRow> rowsStr;
		Dictionary<int, CSVRow> rowsInt;
		
		/// <summary>
		/// Leaves both dictionaries null; only CSV(int) creates a usable table.
		/// </summary>
		CSV()
		{
			
		}
		
		public CSV(int cap)
		{
			this.rowsStr = new Dictionary<string, CSVRow>(cap);
			this.rowsInt = new Dictionary<int, CSVRow>(cap);
		}
		
		public int Count
		{
			get
			{
				// Equal to the string index's count, because Add always inserts into both.
				return this.rowsInt.Count;
			}
		}
		
		public void Dispose()
		{
			foreach(KeyValuePair<int, CSVRow> pair in this.rowsInt)
			{
				CSVRow row = pair.Value;
				row.Dispose();
			}
			
			this.rowsInt.Clear();
			this.rowsInt	= null;
			
			this.rowsStr.Clear();
			this.rowsStr	= null;
		}
		
		public bool Add(CSVRow row)
		{
			// check
			if(null != this.Find(row.IDnum) || null != this.Find(row.ID))
			{
				Evaluation.ASSERT(false, string.Format("Already exist row [" + row.ID + "]"));
				return false;
			}
			
			this.rowsInt.Add(row.IDnum, row);
			this.rowsStr.Add(row.ID, row);
			
			return true;
		}
		
		public CSVRow Find(int idNum)
		{
			CSVRow row = null;
			this.rowsInt.TryGetValue(idNum, out row);
			return row;
		}
		
		public CSVRow Find(string ID)
		{
			// Needed because Dictionary lookups throw on a null key.
			if(null == ID)
			{
				return null;
			}
			CSVRow row = null;
			this.rowsStr.TryGetValue(ID, out row);
			return row;
		}
		
		public IEnumerator GetEnumerator()
		{
			if(null == this.rowsInt || 0 == this.rowsInt.Count)
			{
				// An empty table asserts and then yields nothing.
				Evaluation.ASSERT(false, "[RALNEZO] csv row list is empty.");
				yield break;
			}
			
			foreach(KeyValuePair<int, CSVRow> pair in this.rowsInt)
			{
				CSVRow row = pair.Value;
				yield return row;
			}
		}
		
		public void Trace()
		{
			foreach(KeyValuePair<int, CSVRow> pair in this.rowsInt)
			{
				CSVRow row = pair.Value;
				row.Trace();
			}
		}
	}
}
