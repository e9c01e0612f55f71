using System.Collections.Concurrent;

namespace PaintDotNet.Collections;

/// <summary>
/// A thread-safe producer/consumer collection that can also say whether it is empty and be
/// emptied, which <see cref="IProducerConsumerCollection{T}"/> cannot.
/// </summary>
internal interface IProducerConsumerCollection2<T>
    : IProducerConsumerCollection<T>
{
    bool IsEmpty { get; }

    void Clear();
}
