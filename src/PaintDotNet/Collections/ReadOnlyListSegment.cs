using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A window of length items of a list, starting at start, without copying (as an object, for
/// callers that take the list interface); the list must not shrink below the window.
/// </summary>
internal sealed class ReadOnlyListSegment<T>
    : IReadOnlyList<T>
{
    private readonly ReadOnlyListSegmentStruct<T> segment;

    public ReadOnlyListSegment(IReadOnlyList<T> list, int start, int length)
    {
        this.segment = new ReadOnlyListSegmentStruct<T>(list, start, length);
    }

    public int Count => this.segment.Count;

    public T this[int index] => this.segment[index];

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0, count = this.segment.Count; i < count; ++i)
        {
            yield return this.segment[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
