/*
 * Stores character instances keyed by their stock ID, with the static Inst pointing at the most
 * recently constructed bag. Add, Remove and a non-empty Clear update the dirty time so readers can
 * detect changes.
 */
using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
    public class Character : IInstance
    {
        public static Character Inst;

        private Dictionary<string, Instance.Character> items = new Dictionary<string, Instance.Character>();

        public Character()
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

        public void Add(Instance.Character item)
        {
            // Dictionary.Add throws on a duplicate ID, so replacing a character needs Remove
            // first.
            this.items.Add(item.stock.ID, item);
            Dirty();
        }

        public Instance.Character Get( string id)
        {
            // A null id returns null before TryGetValue, which would throw on a null key.
            if (null == id)
                return null;

            Instance.Character item = null;
            // An unknown id leaves item null, which is returned.
            this.items.TryGetValue(id, out item);
            return item;
        }

        public void Remove(string id)
        {
            if (null == id)
                return;

            // Dirty is called only when something was actually removed.
            if (this.items.ContainsKey(id))
            {
                this.items.Remove(id);
                Dirty();
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, Instance.Character> pair in this.items)
            {
                Instance.Character charInst = pair.Value;
                yield return charInst;
            }
        }
    }
}
