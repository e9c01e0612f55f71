/*
 * Lets ConcurrentQueue<T> serve as an IProducerConsumerCollection2 by forwarding IsEmpty and Clear
 * to the queue's own members.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections
{
    internal sealed class ConcurrentQueue2<T>
        : ConcurrentQueue<T>
        , IProducerConsumerCollection2<T>
    {
        bool IProducerConsumerCollection2<T>.IsEmpty => this.IsEmpty;

        void IProducerConsumerCollection2<T>.Clear() => this.Clear();
    }
}
