/*
 * Helper methods for Queue: an emptiness test, bulk enqueue that reports how many items it added,
 * and a dequeue that signals an empty queue by its return value instead of throwing.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal static class QueueExtensions
    {
#pragma warning disable CA1720 // Identifier contains type name
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Any<T>(this Queue<T> queue) => (queue.Count > 0);
#pragma warning restore CA1720 // Identifier contains type name

        public static int EnqueueRange<T>(
            this Queue<T> queue,
            IEnumerable<T> items)
        {
            int count = 0;

            // The items are enumerated once. If enumeration throws partway, the items already
            // enqueued stay in the queue.
            foreach (var item in items)
            {
                queue.Enqueue(item);
                ++count;
            }

            // The count is of items taken from the sequence, so an empty sequence gives 0 and
            // leaves the queue unchanged.
            return count;
        }

        public static bool TryDequeue<T>(
            this Queue<T> queue,
            out T item)
        {
            if (queue.Any())
            {
                item = queue.Dequeue();
                return true;
            }
            else
            {
                // On an empty queue, item gets the default value and false is returned, so the out
                // value means nothing unless the result is true.
                item = default!;
                return false;
            }
        }
    }
}
