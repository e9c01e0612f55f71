/*
 * Adds queue helpers to Deque: an emptiness test, bulk enqueue that reports how many items went
 * in, a lazy reverse walk, and dequeue attempts that return false instead of failing on an empty
 * queue. The default overloads enqueue at the back and dequeue from the front.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

internal static class DequeExtensions
{
    public static bool Any<T>(this Deque<T> queue) => queue.Count > 0;

    public static int EnqueueRange<T>(
        this Deque<T> queue,
        IEnumerable<T> items) => EnqueueRange(queue, items, QueueSide.Back);

    /// <summary>
    /// Enqueues items one at a time in their enumeration order at the chosen side; the result
    /// counts the items enumerated, 0 for an empty sequence.
    /// </summary>
    public static int EnqueueRange<T>(
        this Deque<T> queue,
        IEnumerable<T> items,
        QueueSide queueSide)
    {
        int count = 0;

        foreach (T item in items)
        {
            queue.Enqueue(item, queueSide);
            ++count;
        }

        return count;
    }

    /// <summary>
    /// Yields lazily from the reverse enumerator, disposing it when iteration finishes or is
    /// abandoned.
    /// </summary>
    public static IEnumerable<T> Reverse<T>(this Deque<T> queue)
    {
        using System.Collections.Generic.IEnumerator<T> reverseEnum = queue.GetReverseEnumerator();

        while (reverseEnum.MoveNext())
        {
            yield return reverseEnum.Current;
        }
    }

    public static bool TryDequeue<T>(
        this Deque<T> queue,
        [MaybeNullWhen(false)]
        out T value) => queue.TryDequeue(QueueSide.Front, out value);

    public static bool TryDequeue<T>(
        this Deque<T> queue,
        QueueSide queueSide,
        [MaybeNullWhen(false)]
        out T value)
    {
        // Checks Count first so Dequeue runs only on a non-empty queue; otherwise value is default
        // and the result is false.
        if (queue.Any())
        {
            value = queue.Dequeue(queueSide);
            return true;
        }
        else
        {
            value = default;
            return false;
        }
    }
}
