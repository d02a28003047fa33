using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RALNEZO
{
	/// <summary>
	/// One data row of a CSV table: its cells by column name. Get reads a cell into the type of the
	/// out variable; a missing column or a cell that does not parse gives the type's default and
	/// false.
	/// </summary>
	public class CSVRow
	{
		List<string> columns;
		Dictionary<string, string> cells;

		public CSVRow(List<string> columns, List<string> values)
		{
			this.columns = columns;
			this.cells = new Dictionary<string, string>(columns.Count);
			for (int i = 0; i < columns.Count; ++i)
			{
				// A short line leaves its last columns empty; a repeated column name keeps its first cell.
				string value = (i < values.Count) ? values[i] : string.Empty;
				if (false == this.cells.ContainsKey(columns[i]))
					this.cells.Add(columns[i], value);
			}
		}

		/// <summary>
		/// The "id" cell, or null when the table has no id column.
		/// </summary>
		public string ID
		{
			get
			{
				string id;
				if (false == this.cells.TryGetValue("id", out id))
					return null;
				return id;
			}
		}

		/// <summary>
		/// The "idnum" cell, or -1 when the table has none.
		/// </summary>
		public int IDnum
		{
			get
			{
				int idNum;
				if (false == this.Get("idnum", out idNum))
					return -1;
				return idNum;
			}
		}

		public bool IsExist(string column)
		{
			return null != this.cells && this.cells.ContainsKey(column);
		}

		#region Get

		public bool Get(string column, out string value)
		{
			if (null == this.cells || false == this.cells.TryGetValue(column, out value))
			{
				value = string.Empty;
				return false;
			}
			return true;
		}

		public bool Get(string column, out int value)
		{
			value = 0;
			double number;
			if (false == this.GetNumber(column, out number))
				return false;
			value = (int)number;
			return true;
		}

		public bool Get(string column, out long value)
		{
			value = 0;
			string text;
			this.Get(column, out text);
			if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				return true;

			double number;
			if (false == this.GetNumber(column, out number))
				return false;
			value = (long)number;
			return true;
		}

		public bool Get(string column, out float value)
		{
			value = 0.0f;
			double number;
			if (false == this.GetNumber(column, out number))
				return false;
			value = (float)number;
			return true;
		}

		/// <summary>
		/// true/false in any case, or a number (not 0 is true).
		/// </summary>
		public bool Get(string column, out bool value)
		{
			value = false;
			string text;
			if (false == this.Get(column, out text))
				return false;

			text = text.Trim();
			if (bool.TryParse(text, out value))
				return true;

			double number;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				value = (0.0 != number);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hex "RRGGBB" or "RRGGBBAA" (with or without '#'), or 3 or 4 numbers separated by spaces,
		/// ';', '/', '|' or ',': 0-1 each, or 0-255 when any is above 1.
		/// </summary>
		public bool Get(string column, out Color value)
		{
			value = Color.white;
			string text;
			if (false == this.Get(column, out text))
				return false;

			text = text.Trim().TrimStart('#');
			uint hex;
			if ((6 == text.Length || 8 == text.Length)
				&& uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex))
			{
				if (6 == text.Length)
					hex = (hex << 8) | 0xff;
				value = new Color(((hex >> 24) & 0xff) / 255.0f, ((hex >> 16) & 0xff) / 255.0f, ((hex >> 8) & 0xff) / 255.0f, (hex & 0xff) / 255.0f);
				return true;
			}

			string[] parts = text.Split(new char[] { ' ', ';', '/', '|', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 3 || parts.Length > 4)
				return false;

			float[] c = new float[] { 0.0f, 0.0f, 0.0f, 1.0f };
			bool bytes = false;
			for (int i = 0; i < parts.Length; ++i)
			{
				if (false == float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]))
					return false;
				bytes |= 1.0f < c[i];
			}
			if (bytes)
			{
				if (3 == parts.Length)
					c[3] = 255.0f;
				for (int i = 0; i < 4; ++i)
					c[i] /= 255.0f;
			}
			value = new Color(c[0], c[1], c[2], c[3]);
			return true;
		}

		bool GetNumber(string column, out double number)
		{
			number = 0.0;
			string text;
			if (false == this.Get(column, out text))
				return false;
			return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		#endregion

		public void Dispose()
		{
			if (null != this.cells)
			{
				this.cells.Clear();
				this.cells = null;
			}
			this.columns = null;
		}

		public void Trace()
		{
			if (null == this.cells)
				return;

			StringBuilder sb = new StringBuilder("[CSVRow]");
			foreach (string column in this.columns)
			{
				string value;
				this.cells.TryGetValue(column, out value);
				sb.Append(' ').Append(column).Append('=').Append(value).Append(';');
			}
			Dev.Log.Normal(sb.ToString());
		}
	}
}
