/*
 * Extends Queue<T> with an emptiness check, a bulk enqueue that counts the items it added, and a
 * dequeue that returns false instead of throwing, built on that emptiness check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal static class QueueExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Any<T>(this Queue<T> queue) => queue.Count > 0;

    public static int EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items)
    {
        int count = 0;

        foreach (var item in items)
        {
            queue.Enqueue(item);
            ++count;
        }

        return count;
    }

    public static bool TryDequeue<T>(
        this Queue<T> queue,
        [MaybeNullWhen(false)] out T item)
    {
        if (queue.Any())
        {
            item = queue.Dequeue();
            return true;
        }

        // On an empty queue, item gets the type's default value and false is returned.
        item = default;
        return false;
    }
}
