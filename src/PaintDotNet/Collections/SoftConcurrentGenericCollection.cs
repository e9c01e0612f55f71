/*
 * Declares two concrete soft generational collections for reference types, one over ConcurrentBag2
 * and one over ConcurrentQueue2. Each only passes enableGen1, false by default, to the shared
 * base.
 */
using System.Collections.Concurrent;

namespace PaintDotNet.Collections;

internal sealed class SoftConcurrentGenerationalBag<T>
    : SoftGenerationalProducerConsumerCollection<T, ConcurrentBag2<T>>
    where T : class
{
    public SoftConcurrentGenerationalBag(bool enableGen1 = false)
        : base(enableGen1)
    {
    }
}

internal sealed class SoftConcurrentGenerationalQueue<T>
    : SoftGenerationalProducerConsumerCollection<T, ConcurrentQueue2<T>>
    where T : class
{
    public SoftConcurrentGenerationalQueue(bool enableGen1 = false)
        : base(enableGen1)
    {
    }
}
