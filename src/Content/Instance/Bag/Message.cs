using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// The player's mailbox in the server's order; Get finds a message by GID. Inst points at the
	/// most recently constructed bag.
	/// </summary>
	public class Message : IInstance
	{
		public static Message Inst;

		private List<Instance.Message> messages = new List<Instance.Message>();

		public Message()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.messages.Count; }
		}

		public void Clear()
		{
			if (this.messages.Count == 0)
				return;

			this.messages.Clear();
			Dirty();
		}

		/// <summary>
		/// A message already held under the same GID is replaced in its place.
		/// </summary>
		public void Add(Instance.Message message)
		{
			int index = IndexOf(message.stock.GID);
			if (index < 0)
				this.messages.Add(message);
			else
				this.messages[index] = message;
			Dirty();
		}

		/// <summary>
		/// An unknown GID gives null.
		/// </summary>
		public Instance.Message Get(long gid)
		{
			int index = IndexOf(gid);
			return index < 0 ? null : this.messages[index];
		}

		public IEnumerator<Instance.Message> GetEnumerator()
		{
			foreach (Instance.Message message in this.messages)
			{
				yield return message;
			}
		}

		int IndexOf(long gid)
		{
			for (int i = 0; i < this.messages.Count; ++i)
			{
				if (this.messages[i].stock.GID == gid)
					return i;
			}
			return -1;
		}
	}
}
