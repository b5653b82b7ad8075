using System.Collections.Generic;
using System.Text;

namespace SELTARIX.Core.Types
{
    /// <summary>
    /// A queue data-structure that has a maximum capacity.
    /// </summary>
    /// <typeparam name="T">Type of object within the queue</typeparam>
    public sealed class LimitedQueue<T> : LinkedList<T>
    {
        /// <summary>
        /// Property definition for the maximum number of items that this queue can hold
        /// </summary>
        public int MaxSize { get; }
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="maxSize"></param> 
        public LimitedQueue(int maxSize)
        {
            MaxSize = maxSize;
        }
        /// <summary>
        /// Inserts a new item into the queue.  If the queue is currently full,
        /// then the oldest item in the queue is first removed.  The new item is
        /// then inserted at the end of the queue
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(T item)
        {
            // Only the trimming is locked; AddLast runs outside the lock, so concurrent callers
            // can briefly exceed MaxSize. A MaxSize of zero or less empties the queue before each
            // add.
            lock(this)
                while (Count >= MaxSize)
                    RemoveFirst();

            // The new item is added after trimming, so a queue at capacity keeps its size: with
            // MaxSize 3 and items A,B,C, enqueuing D leaves B,C,D.
            AddLast(item);
        }
        /// <summary>
        /// Removes and returns the item at the front of the queue
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            // On an empty queue this returns default(T), which cannot be told apart from a stored
            // default value.
            T result = default(T);
            if (First != null)
            {
                result = First.Value;
                RemoveFirst();
            }
            return result;
        }
        /// <summary>
        /// Lookups the item at the front of the queue without removing it.
        /// </summary>
        /// <returns></returns>
        public T Lookup()
        {
            if (First == null)
                return default(T);
            return First.Value;
        }
        /// <summary>
        /// Used to examine all of the queue
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // MaxSize is only the initial character capacity of the builder, not a line count.
            var sb = new StringBuilder(MaxSize);

            foreach (var item in this)
                sb.AppendLine(item.ToString());

            return sb.ToString();
        }
    }
}
