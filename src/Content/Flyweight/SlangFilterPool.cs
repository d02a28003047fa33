/// <summary>
/// Slang filter pool.
/// 
/// 1. 기능 설명
/// -> DC.Content.Manager.SlangFilter.cs 의 Flyweight class
/// 
/// 2. 로컬 테이블
/// -> Assets/Resources/Table/Local/WordFilter/TW/slang.txt
/// -> Assets/Resources/Table/Local/WordFilter/US/slang.txt
/// 
/// 2. 로컬 테이블 작성시 필수 참조 버전
/// - 2015.05.08
/// </summary>

using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// The TW and US files feed one list. Words are lowercased, empty ones skipped and duplicates
	/// dropped, then the list is sorted in Link.
	/// </summary>
	public class SlangFilterPool : TableLoaderSingle<SlangFilterPool>
	{
		/// <summary>
		/// The list.
		/// </summary>
		private string[] list = null;
		/// <summary>
		/// The tmp list.
		/// </summary>
		private List<string> tmpList = null;

		/// <summary>
		/// Look-up tb.
		/// </summary>
		public override int Count
		{
			get { return (list == null) ? 0 : list.Length; }
		}

		/// <summary>
		/// Loading.
		/// </summary>
		private void Awake()
		{
			tmpList = new List<string>(1024);

			// TW set
			paths.Add("Table/Local/WordFilter/TW/slang");

			// US set
			paths.Add("Table/Local/WordFilter/US/slang");

			DoLoad(Load, Link);
		}

		/// <summary>
		/// Destruction.
		/// </summary>
		protected override void _OnDestroy()
		{
			if (list != null)
			{
				list = null;
			}
		}

		/// <summary>
		/// Load from file to memory.
		/// </summary>
		/// <param name="row">Row.</param>
		private void Load(CSVRow row)
		{
			string key;
			row.Get("word", out key);
			key = key.ToLower();

			// Contains scans the whole list for each row, so load time grows with the square of
			// the word count.
			if (tmpList.Contains(key) == false && string.IsNullOrEmpty(key) == false)
			{
				tmpList.Add(key);
			}
		}

		/// <summary>
		/// Completion of loading and ready to use the list.
		/// </summary>
		private void Link()
		{
			// After this tmpList is null, which is how IsExist tells loading from loaded.
			tmpList.Sort();

			list = tmpList.ToArray();
			tmpList.Clear();
			tmpList = null;
		}

		/// <summary>
		/// Enumerator
		/// </summary>
		/// <returns>Flyweight</returns>
		public override System.Collections.IEnumerator GetEnumerator()
		{
			yield break;
		}

		/// <summary>
		/// Determines whether this instance is exist the specified word.
		/// </summary>
		/// <returns><c>true</c> if this instance is exist the specified word; otherwise, <c>false</c>.</returns>
		/// <param name="word">Word.</param>
		public bool IsExist(string word)
		{
			// 로딩중에는 temp list
			// NOTE : 비교 기준이 맞지 않기 때문에 lower case로 비교하는 단계에서는 변환해야한다.

			if (tmpList != null)
			{
				int length = tmpList.Count;
				for (int i = 0; i < length; i++)
				{
					if (word == tmpList[i])
					{
						return true;
					}
				}
			}
			// 로딩이 되면 actual list
			else
			{
				// Exact, case-sensitive match, so the caller must pass a lowercase word. The scan
				// is linear despite the sort.
				int length = list.Length;
				for (int i = 0; i < length; i++)
				{
					if (word == list[i])
					{
						return true;
					}
				}
			}
		
			return false;
		}

		/// <summary>
		/// Gets the name of the badword. If no badword in the sentence, return null.
		/// </summary>
		/// <returns>The badword.</returns>
		/// <param name="sentence">Sentence.</param>
		public string GetBadword(string sentence)
		{
			// Needs Link to have run, since list is null before it. For example, " Foo Bar "
			// becomes "foo bar".
			sentence = sentence.Trim();
			sentence = sentence.ToLower();

			if (string.IsNullOrEmpty(sentence))
			{
				return null;
			}

			int count = list.Length;
			for (int i = 0; i < count; i++)
			{
				// This is a substring match, so the first hit in sort order wins. With "ab" and
				// "b" both listed, "cab" yields "ab".
				if (sentence.Contains(list[i]))
				{
					return list[i];
				}
			}
			return null;
		}
	}
}
