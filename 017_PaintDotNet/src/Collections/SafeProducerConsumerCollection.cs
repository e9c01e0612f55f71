using System;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// The name SafeConcurrentQueue and SafeConcurrentBag derive from: the owning collection of
    /// disposable struct items, <see cref="SafeProducerConsumerValueCollection{T, TCollection}"/>.
    /// </summary>
    internal class SafeProducerConsumerCollection<T, TCollection>
        : SafeProducerConsumerValueCollection<T, TCollection>
        where T : struct, IDisposable
        where TCollection : class, IProducerConsumerCollection2<T>, new()
    {
        public SafeProducerConsumerCollection()
            : base()
        {
        }
    }
}
