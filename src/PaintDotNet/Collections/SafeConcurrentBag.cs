/*
 * Specializes SafeProducerConsumerCollection for disposable value types, with ConcurrentBag2 as
 * the backing collection.
 */
using PaintDotNet.Collections;
using System;

namespace PaintDotNet.Collections
{
    internal sealed class SafeConcurrentBag<T>
        : SafeProducerConsumerCollection<T, ConcurrentBag2<T>>
        where T : struct, IDisposable
    {
        public SafeConcurrentBag()
            : base()
        {
        }
    }
}
