using System.Collections.Concurrent;

namespace PaintDotNet.Collections;

internal static class WriteOnlyCollectionExtensions
{
    /// <summary>
    /// A view of the queue that can only add to its end (thread-safe as the queue is).
    /// </summary>
    public static IWriteOnlyCollection<T> AsWriteOnly<T>(this ConcurrentQueue<T> queue)
    {
        ArgumentNullException.ThrowIfNull(queue);
        return new ConcurrentQueueWriter<T>(queue);
    }

    private sealed class ConcurrentQueueWriter<T>(ConcurrentQueue<T> queue)
        : IWriteOnlyCollection<T>
    {
        public void Add(T item) => queue.Enqueue(item);
    }
}
