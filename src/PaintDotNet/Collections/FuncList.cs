using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only list of a fixed count whose items are computed by a function of their index each
/// time they are read, so a sequence can be handed out as a list without being copied.
/// </summary>
internal sealed class FuncList<T>
    : IReadOnlyList<T>
{
    private readonly int count;
    private readonly Func<int, T> getItem;

    public FuncList(int count, Func<int, T> getItem)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(count);
        ArgumentNullException.ThrowIfNull(getItem);
        this.count = count;
        this.getItem = getItem;
    }

    public int Count => this.count;

    public T this[int index]
    {
        get
        {
            if ((uint)index >= (uint)this.count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return this.getItem(index);
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < this.count; ++i)
        {
            yield return this.getItem(i);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
