using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// Main and daily missions keyed by mission ID. Every main mission of the table is in it from
	/// the start (InitalCreate); the list replies then replace entries with the server's
	/// progress. Inst points at the most recently constructed bag.
	/// </summary>
	public class Mission : IInstance
	{
		public static Mission Inst;

		private Dictionary<string, Instance.Mission> missions = new Dictionary<string, Instance.Mission>();

		public Mission()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.missions.Count; }
		}

		/// <summary>
		/// A mission already held under the same ID is replaced, in its place.
		/// </summary>
		public void Add(Instance.Mission mission)
		{
			this.missions[mission.stock.ID] = mission;
			Dirty();
		}

		/// <summary>
		/// A null or unknown ID gives null.
		/// </summary>
		public Instance.Mission Get(string id)
		{
			if (null == id)
				return null;

			Instance.Mission mission = null;
			this.missions.TryGetValue(id, out mission);
			return mission;
		}

		/// <summary>
		/// Called for each table mission when the table is linked: adds it without progress,
		/// unless the server's copy is already here.
		/// </summary>
		public void InitalCreate(Flyweight.Mission flyweight)
		{
			if (this.missions.ContainsKey(flyweight.ID))
				return;

			Add(new Instance.Mission(flyweight));
		}

		public IEnumerator<Instance.Mission> GetEnumerator()
		{
			foreach (KeyValuePair<string, Instance.Mission> pair in this.missions)
			{
				yield return pair.Value;
			}
		}
	}
}
