/*
 * Stores event stage instances by stock ID; StageHelper.Find reads from it through the static
 * Inst, which points at the most recently constructed bag. Clear marks the bag dirty even when it
 * is already empty, unlike the other bags. Stages returns the underlying dictionary itself, so
 * edits made through it skip Dirty. Collect gathers the stages belonging to one nation id.
 */
using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
    /*
     * @brief : 이벤트 스테이지 보관소. 
     */
    public class EventStage : IInstance
    {
        public static EventStage Inst;
        private Dictionary<string, RALNEZO.Content.Instance.EventStage> stages =
            new Dictionary<string, RALNEZO.Content.Instance.EventStage>();

        public EventStage()
        {
            Inst = this;
        }

        public IDictionary< string, RALNEZO.Content.Instance.EventStage> Stages
        {
            get { return this.stages; }
        }

        public int Count
        {
            get { return this.stages.Count; }
        }

        public void Clear()
        {
            if (this.stages.Count != 0)
                this.stages.Clear();

            Dirty();
        }

        public void Add(Instance.EventStage stage)
        {
            // Dictionary.Add throws if a stage with the same ID is already stored.
            this.stages.Add(stage.stock.ID, stage);
            Dirty();
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public Instance.EventStage Get(string id)
        {
            Instance.EventStage stage = null;
            if (this.stages.TryGetValue(id, out stage))
            {
                return stage;
            }
            return null;
        }

        public void Remove(string id)
        {
            // A null id trips the assertion and then returns without changing anything.
            if (null == id)
            {
                Evaluation.ASSERT(false);
                return;
            }
                if (this.stages.ContainsKey(id))
            {
                this.stages.Remove(id);
                Dirty();
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, Instance.EventStage> pair in this.stages)
            {
                yield return pair.Value;
            }
        }

        /// <summary>
        /// A linear scan over every stage, matching nationID with string equality; it returns a new
        /// list that is empty when nothing matches.
        /// </summary>
        public List<IStage> Collect(string nationID)
        {
            List<IStage> list = new List<IStage>(4);
            foreach (KeyValuePair<string, Instance.EventStage> pair in this.stages)
            {
                Instance.EventStage stage = pair.Value;
                if (stage.stock.nationID == nationID)
                {
                    list.Add(stage);        
                }
            }
            return list;
        }
    }
}
