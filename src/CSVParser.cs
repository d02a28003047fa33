using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace RALNEZO
{
	/// <summary>
	/// Reads a CSV table: the first line names the columns, each later line is one row. Cells may
	/// be quoted ("a, b"; "" for a quote inside), and a quoted cell may span lines. Blank lines are
	/// skipped.
	/// </summary>
	public static class CSVParser
	{
		/// <summary>
		/// Reads the table at a resource path (no extension). With a callback, each row is handed to
		/// it and then disposed, and null is returned (tables whose ids repeat are read this way);
		/// without one, the rows are returned in a CSV, keyed by id and idnum. A missing table gives
		/// null, or no calls.
		/// </summary>
		public static CSV Parse(string path, Delegator.CSV onRow)
		{
			string text = Read(path);
			if (null == text)
			{
				Dev.Log.Error("[RALNEZO] table not found : " + path);
				return null;
			}

			List<List<string>> lines = Split(text);
			if (0 == lines.Count)
			{
				Dev.Log.Warning("[RALNEZO] table is empty : " + path);
				return (null == onRow) ? new CSV(0) : null;
			}

			List<string> columns = new List<string>(lines[0].Count);
			foreach (string name in lines[0])
				columns.Add(name.Trim());

			CSV csv = (null == onRow) ? new CSV(lines.Count) : null;
			for (int i = 1; i < lines.Count; ++i)
			{
				CSVRow row = new CSVRow(columns, lines[i]);
				if (null == onRow)
				{
					if (false == csv.Add(row))
						row.Dispose();
					continue;
				}

				// A row that throws is logged and skipped; the rest of the table still loads.
				try
				{
					onRow(row);
				}
				catch (Exception e)
				{
					Dev.Log.Error("[RALNEZO] " + path + " line " + (i + 1) + " : " + e);
				}
				row.Dispose();
			}
			return csv;
		}

		/// <summary>
		/// Tables come from the Table asset bundle through the game's Loader; one that is not there
		/// (no bundles loaded, or a table kept in the build such as the word filters) is read from
		/// Resources.
		/// </summary>
		static string Read(string path)
		{
			TextAsset asset = MonoSingletonUndying<Loader>.Inst.Resource<TextAsset>(ABType.Table, path + ".csv");
			if (null == asset)
				asset = Resources.Load<TextAsset>(path);
			return (null == asset) ? null : asset.text;
		}

		/// <summary>
		/// Splits the text into lines of cells, dropping lines whose cells are all empty.
		/// </summary>
		static List<List<string>> Split(string text)
		{
			List<List<string>> lines = new List<List<string>>();
			List<string> cells = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;

			for (int i = 0; i <= text.Length; ++i)
			{
				char c = (i < text.Length) ? text[i] : '\n';
				if (quoted)
				{
					if ('"' != c)
						cell.Append(c);
					else if (i + 1 < text.Length && '"' == text[i + 1])
					{
						cell.Append('"');
						++i;
					}
					else
						quoted = false;
				}
				else if ('"' == c)
					quoted = true;
				else if (',' == c)
				{
					cells.Add(cell.ToString());
					cell.Length = 0;
				}
				else if ('\n' == c || '\r' == c)
				{
					cells.Add(cell.ToString());
					cell.Length = 0;
					if (cells.Exists(x => 0 != x.Trim().Length))
						lines.Add(cells);
					cells = new List<string>();
					// "\r\n" ends one line.
					if ('\r' == c && i + 1 < text.Length && '\n' == text[i + 1])
						++i;
				}
				else
					cell.Append(c);
			}
			return lines;
		}
	}
}
