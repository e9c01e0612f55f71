using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// Walks a run of <c>length</c> items in memory as spans of at most <c>maxChunkLength</c> items
/// each (a span's length is an <see cref="int"/>, so longer runs come in pieces): after each
/// <see cref="MoveNext"/> that returns true, <see cref="Current"/> is the next piece.
/// </summary>
internal unsafe ref struct SpanChunkEnumerator<T>
    where T : unmanaged
{
    private T* pNext;
    private nuint remaining;
    private readonly int maxChunkLength;
    private Span<T> current;

    public SpanChunkEnumerator(T* pStart, nuint length)
        : this(pStart, length, int.MaxValue)
    {
    }

    public SpanChunkEnumerator(T* pStart, nuint length, int maxChunkLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maxChunkLength);

        this.pNext = pStart;
        this.remaining = length;
        this.maxChunkLength = maxChunkLength;
        this.current = default;
    }

    public readonly Span<T> Current => this.current;

    public bool MoveNext()
    {
        if (this.remaining == 0)
        {
            this.current = default;
            return false;
        }

        int chunkLength = (int)Math.Min(this.remaining, (nuint)this.maxChunkLength);
        this.current = new Span<T>(this.pNext, chunkLength);
        this.pNext += chunkLength;
        this.remaining -= (nuint)chunkLength;
        return true;
    }
}
