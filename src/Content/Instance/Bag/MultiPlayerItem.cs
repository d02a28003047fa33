using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// Another player's items, keyed by GID, while their profile is viewed (UserInfoViewer).
	/// Inst points at the most recently constructed bag.
	/// </summary>
	public class MultiPlayerItem : IInstance
	{
		public static MultiPlayerItem Inst;

		private Dictionary<long, Instance.Item> items = new Dictionary<long, Instance.Item>();

		public MultiPlayerItem()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		public void Clear()
		{
			if (this.items.Count == 0)
				return;

			this.items.Clear();
			Dirty();
		}

		/// <summary>
		/// An item already held under the same GID is replaced.
		/// </summary>
		public void Add(Instance.Item item)
		{
			this.items[item.stock.GID] = item;
			Dirty();
		}

		/// <summary>
		/// Shows the decorations fitted to that player's car with this GID, as Item.Apply does
		/// for the player's own.
		/// </summary>
		public void Apply(long vehicleGID)
		{
			Item.Apply(this.items.Values, vehicleGID);
		}

		public IEnumerator<Instance.Item> GetEnumerator()
		{
			foreach (KeyValuePair<long, Instance.Item> pair in this.items)
			{
				yield return pair.Value;
			}
		}
	}
}
