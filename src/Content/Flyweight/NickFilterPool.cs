/// <summary>
/// Nick filter pool.
/// 
/// 1. 기능 설명
/// -> DC.Content.Manager.NickFilter.cs 의 Flyweight class
/// 
/// 2. 로컬 테이블
/// -> Assets/Resources/Table/Local/WordFilter/TW/nickname.txt
/// -> Assets/Resources/Table/Local/WordFilter/US/nickname.txt
/// 
/// 2. 로컬 테이블 작성시 필수 참조 버전
/// - 2015.05.08
/// </summary>

using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Holds nickname-only words. Words also in the slang list are dropped in Link, and the slang
	/// list is checked as a fallback.
	/// </summary>
	public class NickFilterPool : TableLoaderSingle<NickFilterPool>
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
			paths.Add("Table/Local/WordFilter/TW/nickname");

			// US set
			paths.Add("Table/Local/WordFilter/US/nickname");
			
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
			List<string> cacheList = new List<string>(1024);
			int length = tmpList.Count;

			// Words already in the slang list are left out, so each word is kept in one list only.
			for (int i = 0; i < length; ++i)
			{
				string word = tmpList[i];
				// If it is not exist into slang filter, add at nick filter
				if (SlangFilterPool.INST.IsExist(word) == false)
				{
					cacheList.Add(word);
				}
			}

			cacheList.Sort();

			list = cacheList.ToArray();
			tmpList.Clear();
			tmpList = null;

			cacheList.Clear();
			cacheList = null; // GC를 위해서 명시적으로 null 처리
		}
		
		/// <summary>
		/// Enumerator. EXCEPT : This class override this method to deny enumerator.
		/// </summary>
		/// <returns>Flyweight</returns>
		public override System.Collections.IEnumerator GetEnumerator()
		{
			yield break;
		}

		/// <summary>
		/// Gets the name of the badword. If no badword in the sentence, return null.
		/// </summary>
		/// <returns>The badword.</returns>
		/// <param name="sentence">Sentence.</param>
		public string GetBadword(string sentence)
		{
			// Needs Link to have run, since list is null before it.
			sentence = sentence.Trim();
			sentence = sentence.ToLower();

			if (string.IsNullOrEmpty(sentence))
			{
				return null;
			}

			int count = list.Length;
			for (int i = 0; i < count; i++)
			{
				// Nick words are checked first. Only on no match does the trimmed, lowercased
				// sentence go to the slang list.
				if (sentence.Contains(list[i]))
				{
					return list[i];
				}
			}

			return SlangFilterPool.INST.GetBadword(sentence);
		}
	}
}
