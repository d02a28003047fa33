/*
 * Holds an ordered queue of banner instances. The constructor seeds one local welcome banner and
 * sets the static Inst. AddLast and a non-empty Clear update the dirty time, but PopFirst removes
 * its banner without calling Dirty. SetRemoteBanner replaces the first banner flagged remote with
 * the given banner, which goes to the end of the queue rather than into the old banner's place.
 */
using System.Collections;
using System.Collections.Generic;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
    public class Banner : IInstance
    {
        /// <summary>
        /// Points at the most recently constructed bag; each new Banner overwrites it.
        /// </summary>
        public static Banner Inst;

        private LinkedList<Instance.Banner> banners = new LinkedList<Instance.Banner>();

        public Banner()
        {
            Inst = this;
            var stock = new Instance.Banner.Stock()
            { 
                loop = false, 
                text = "[ff0000]Welcome[-] to [00ff00]Drift[-] [00ffff]City[-] !" 
            };
            Instance.Banner banner = new Instance.Banner( ref stock);
            this.AddLast(banner);
        }

        public int Count
        {
            get { return this.banners.Count; }
        }

        /// <summary>
        /// Returns early when the bag is already empty, so clearing nothing does not change the
        /// dirty time.
        /// </summary>
        public void Clear()
        {
            if (this.banners.Count == 0)
                return;

            this.banners.Clear();
            Dirty();
        }

        public void AddLast(RALNEZO.Content.Instance.Banner item)
        {
            this.banners.AddLast(item);
            Dirty();
        }

        /*
         * @brief : 원격 배너를 대체한다. 
         */
        public void SetRemoteBanner( RALNEZO.Content.Instance.Banner item)
        {
            // Removes at most one remote banner, the first found. A new banner is appended even
            // when none was removed, so it lands at the end in every case.
            RALNEZO.Content.Instance.Banner refBanner = null;
            foreach (RALNEZO.Content.Instance.Banner banner in this.banners)
            {
                if(banner.stock.isRemote)
                {
                    refBanner = banner;
                    break;
                }
            }
            if(null != refBanner)
                this.banners.Remove(refBanner);

            this.AddLast(item);
        }

        /// <summary>
        /// Returns null when the queue is empty. Removal here does not call Dirty, so readers
        /// comparing access times with IsDirty will not see it.
        /// </summary>
        public RALNEZO.Content.Instance.Banner PopFirst()
        {
            if (null == this.banners.First)
                return null;

            RALNEZO.Content.Instance.Banner target = this.banners.First.Value;
            this.banners.RemoveFirst();
            return target;
        }

        /// <summary>
        /// Yields banners in queue order; having a public GetEnumerator is enough for foreach to
        /// work on the bag without it implementing IEnumerable.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (RALNEZO.Content.Instance.Banner banner in this.banners)
            {
                yield return banner;
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison against each banner's stock text.
        /// </summary>
        public bool IsExist(string text)
        {
            foreach( RALNEZO.Content.Instance.Banner banner in this.banners)
            {
                RALNEZO.Content.Instance.Banner.Stock stock = banner.stock;
                if (stock.text == text)
                    return true;
            }
            return false;
        }
    }
}
