/*
 * Keeps a singleton queue of reusable T objects. Create hands out a queued object, or a new one
 * when the queue is empty. Release queues an object unless limit (10 by default) are already held;
 * otherwise the object is dropped. cap only sets the queue's initial capacity. Dispose nulls the
 * queue, and the queue is made in OnInstantiated, so Create, Release and the Cap setter need to
 * run between those two calls.
 */
using System;
using System.Collections.Generic;

namespace RALNEZO
{
    public class SimplePool<T> : Singleton<SimplePool<T>> where T : class, new()
    {
        Queue<T> pool = null;

        public int cap = 5;
        public int limit = 0xa;


        protected override void OnInstantiated()
        {
            this.pool = new Queue<T>(this.cap);
        }

        public int Cap
        {
            get { return this.cap; }
            set
            {
                // Moves the held objects into a new queue with the new initial capacity; the
                // number held is still bounded only by limit.
                Queue<T> newPool = new Queue<T>(value);
                foreach (T each in this.pool)
                {
                    newPool.Enqueue(each);
                }

                this.pool.Clear();
                this.pool = newPool;
                this.cap = value;
            }
        }

        // when game ended
        public void Dispose()
        {
            if (null == this.pool) return;

            this.pool.Clear();
            this.pool = null;
        }

        public T Create()
        {
            if (0 == this.pool.Count)
                return Convert.ChangeType(new T(), typeof(T)) as T;

            return this.pool.Dequeue();
        }

        public void Release(T t)
        {
            if (this.limit <= this.pool.Count) return;

            this.pool.Enqueue(t);
        }

        public void Release(ref T t)
        {
            // When the pool is full, this overload also nulls the caller's variable.
            if (this.limit <= this.pool.Count)
            {
                t = null;
                return;
            }
            
            this.pool.Enqueue(t);
        }
    }
}
