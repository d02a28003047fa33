using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// The notices of the last notice page reply, in its order. Inst points at the most recently
	/// constructed bag.
	/// </summary>
	public class Notice : IInstance
	{
		public static Notice Inst;

		private List<Instance.Notice> notices = new List<Instance.Notice>();

		public Notice()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.notices.Count; }
		}

		public void Clear()
		{
			if (this.notices.Count == 0)
				return;

			this.notices.Clear();
			Dirty();
		}

		public void Add(Instance.Notice notice)
		{
			this.notices.Add(notice);
			Dirty();
		}

		public IEnumerator<Instance.Notice> GetEnumerator()
		{
			foreach (Instance.Notice notice in this.notices)
			{
				yield return notice;
			}
		}
	}
}
