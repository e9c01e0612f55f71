using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal static class ConcurrentQueueExtensions
    {
        /// <summary>
        /// Adds the items in order and returns how many were added.
        /// </summary>
        public static int EnqueueRange<T, TEnumerable>(this ConcurrentQueue<T> queue, TEnumerable items)
            where TEnumerable : IEnumerable<T>
        {
            int count = 0;

            foreach (T item in items)
            {
                queue.Enqueue(item);
                ++count;
            }

            return count;
        }
    }
}
