/*
 * Specializes SafeProducerConsumerCollection for disposable value types, with ConcurrentBag2 as
 * the backing collection type argument.
 */
using PaintDotNet.Collections;
using System;

namespace PaintDotNet.Collections
{
    internal sealed class SafeConcurrentQueue<T>
        : SafeProducerConsumerCollection<T, ConcurrentBag2<T>>
        where T : struct, IDisposable
    {
        public SafeConcurrentQueue()
            : base()
        {
        }
    }
}
