#nullable enable

namespace PaintDotNet.Collections;

/// <summary>
/// The pooled-list contracts of PaintDotNet.Collections. Apart from the list itself, so that the list
/// builds before those contracts do; every member they ask for is in the main file but the span
/// handles below. Native memory does not move, so lending its span needs no pinning and returning
/// it does nothing.
/// </summary>
internal sealed partial class PooledNativeList<T>
    : IPooledList<T>,
      ICollectionAddRange<T>
{
    public SpanHandle<T> AcquireSpan()
    {
        return new SpanHandle<T>(this, AsSpan());
    }

    public void ReleaseSpan()
    {
    }

    ReadOnlySpanHandle<T> IReadOnlySpannable<T>.AcquireSpan()
    {
        return new ReadOnlySpanHandle<T>(this, AsSpan());
    }
}
