using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
	/// <summary>
	/// The normal stages keyed by stage ID: every row of the stage table from the start
	/// (InitalCreate, never played), updated by the stage list reply. Inst points at the most
	/// recently constructed bag.
	/// </summary>
	public class NormalStage : IInstance
	{
		public static NormalStage Inst;

		private Dictionary<string, Instance.NormalStage> stages = new Dictionary<string, Instance.NormalStage>();

		public NormalStage()
		{
			Inst = this;
		}

		public int Count
		{
			get { return this.stages.Count; }
		}

		/// <summary>
		/// A stage already held under the same ID is replaced, in its place.
		/// </summary>
		public void Add(Instance.NormalStage stage)
		{
			this.stages[stage.stock.ID] = stage;
			Dirty();
		}

		/// <summary>
		/// A null or unknown ID gives null.
		/// </summary>
		public Instance.NormalStage Get(string id)
		{
			if (null == id)
				return null;

			Instance.NormalStage stage = null;
			this.stages.TryGetValue(id, out stage);
			return stage;
		}

		/// <summary>
		/// Called for each table stage when the stage table is linked: adds it as never played,
		/// unless it is already here.
		/// </summary>
		public void InitalCreate(Flyweight.NormalStage flyweight)
		{
			if (this.stages.ContainsKey(flyweight.ID))
				return;

			Instance.NormalStage.Stock stock = new Instance.NormalStage.Stock();
			stock.Init();
			stock.ID = flyweight.ID;
			Add(new Instance.NormalStage(ref stock));
		}

		/// <summary>
		/// The stages of one nation, in the order they were added (the table's); a new list each
		/// call.
		/// </summary>
		public List<IStage> Collect(string nationID)
		{
			List<IStage> list = new List<IStage>(8);
			foreach (KeyValuePair<string, Instance.NormalStage> pair in this.stages)
			{
				Flyweight.NormalStage flyweight = pair.Value.stock.flyweight;
				if (flyweight != null && flyweight.NationFly != null && flyweight.NationFly.ID == nationID)
					list.Add(pair.Value);
			}
			return list;
		}

		public IEnumerator<Instance.NormalStage> GetEnumerator()
		{
			foreach (KeyValuePair<string, Instance.NormalStage> pair in this.stages)
			{
				yield return pair.Value;
			}
		}
	}
}
