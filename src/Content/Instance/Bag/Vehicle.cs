using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// The player's cars (the garage) keyed by GID. Inst points at the most recently constructed
	/// bag.
	/// </summary>
	public class Vehicle : IInstance
	{
		public static Vehicle Inst;

		private Dictionary<long, Instance.Vehicle> vehicles = new Dictionary<long, Instance.Vehicle>();

		/// <summary>
		/// Garage slots; the server's value replaces it (Account), expansion items raise it.
		/// </summary>
		public int Capacity { get; set; }

		public Vehicle()
		{
			Inst = this;
			Capacity = Consts.BasicGarageCapacity;
		}

		public int Count
		{
			get { return this.vehicles.Count; }
		}

		/// <summary>
		/// Free garage slots, never below 0.
		/// </summary>
		public int EmptySpace
		{
			get { return System.Math.Max(0, this.Capacity - this.vehicles.Count); }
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

		/// <summary>
		/// Parts fitted to the car are not touched: the receivers take them off first.
		/// </summary>
		public void Remove(long gid)
		{
			if (this.vehicles.Remove(gid))
				Dirty();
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
