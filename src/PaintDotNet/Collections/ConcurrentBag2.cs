/*
 * Exposes ConcurrentBag<T>'s IsEmpty and Clear through IProducerConsumerCollection2.
 */
using System.Collections.Concurrent;

namespace PaintDotNet.Collections
{
    internal sealed class ConcurrentBag2<T>
        : ConcurrentBag<T>
        , IProducerConsumerCollection2<T>
    {
        bool IProducerConsumerCollection2<T>.IsEmpty => this.IsEmpty;

        void IProducerConsumerCollection2<T>.Clear() => this.Clear();
    }
}
