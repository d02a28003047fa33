using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// Another player's cars, keyed by GID, while their profile is viewed (UserInfoViewer); the
	/// items of MultiPlayerItem find their car here. Inst points at the most recently constructed
	/// bag.
	/// </summary>
	public class MultiPlayerVehicle : IInstance
	{
		public static MultiPlayerVehicle Inst;

		private Dictionary<long, Instance.Vehicle> vehicles = new Dictionary<long, Instance.Vehicle>();

		public MultiPlayerVehicle()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.vehicles.Count; }
		}

		public void Clear()
		{
			if (this.vehicles.Count == 0)
				return;

			this.vehicles.Clear();
			Dirty();
		}

		/// <summary>
		/// A car already held under the same GID is replaced.
		/// </summary>
		public void Add(Instance.Vehicle vehicle)
		{
			this.vehicles[vehicle.stock.GID] = vehicle;
			Dirty();
		}

		/// <summary>
		/// An unknown GID, or 0, gives null.
		/// </summary>
		public Instance.Vehicle Get(long gid)
		{
			Instance.Vehicle vehicle = null;
			this.vehicles.TryGetValue(gid, out vehicle);
			return vehicle;
		}

		public IEnumerator<Instance.Vehicle> GetEnumerator()
		{
			foreach (KeyValuePair<long, Instance.Vehicle> pair in this.vehicles)
			{
				yield return pair.Value;
			}
		}
	}
}
