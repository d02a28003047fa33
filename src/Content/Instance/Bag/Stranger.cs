using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// Players who are not friends: the suggestions of the last nickname search, in the server's
	/// order, and the one user a search found (searched). Inst points at the most recently
	/// constructed bag.
	/// </summary>
	public class Stranger : IInstance
	{
		public static Stranger Inst;

		private List<OtherAccount> strangers = new List<OtherAccount>();

		/// <summary>
		/// The single user the last search found; null when it found none or several.
		/// </summary>
		public OtherAccount searched = null;

		/// <summary>
		/// Seconds the suggestions are kept before they are asked for again (compared with
		/// dirtyAt by the callers).
		/// </summary>
		public float UpdateIntervalSec = 300.0f;

		public Stranger()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.strangers.Count; }
		}

		public void Clear()
		{
			// Always marks dirty, so a reply without suggestions still restarts the interval.
			this.strangers.Clear();
			Dirty();
		}

		/// <summary>
		/// An account already held under the same GID is replaced in its place.
		/// </summary>
		public void Add(OtherAccount account)
		{
			int index = IndexOf(account.stock.GID);
			if (index < 0)
				this.strangers.Add(account);
			else
				this.strangers[index] = account;
			Dirty();
		}

		/// <summary>
		/// 0 or an unknown user number gives null.
		/// </summary>
		public OtherAccount Get(long userNo)
		{
			int index = IndexOf(userNo);
			return index < 0 ? null : this.strangers[index];
		}

		public void Remove(long userNo)
		{
			int index = IndexOf(userNo);
			if (index < 0)
				return;

			this.strangers.RemoveAt(index);
			Dirty();
		}

		public IEnumerator<OtherAccount> GetEnumerator()
		{
			foreach (OtherAccount account in this.strangers)
			{
				yield return account;
			}
		}

		int IndexOf(long userNo)
		{
			if (userNo == 0)
				return -1;

			for (int i = 0; i < this.strangers.Count; ++i)
			{
				if (this.strangers[i].stock.GID == userNo)
					return i;
			}
			return -1;
		}
	}
}
