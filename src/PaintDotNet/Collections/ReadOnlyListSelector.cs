using PaintDotNet.Functional;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only view of a list whose items pass through a selector as they are read; nothing is
/// copied. The list and selector are structs or references as their type arguments give, so the
/// view adds no allocation.
/// </summary>
internal readonly struct ReadOnlyListSelector<TSrc, TDst, TSelector, TList>
    : IReadOnlyList<TDst>
    where TSelector : IFunc<TSrc, TDst>
    where TList : IReadOnlyList<TSrc>
{
    private readonly TList list;
    private readonly TSelector selector;

    public ReadOnlyListSelector(TList list, TSelector selector)
    {
        this.list = list;
        this.selector = selector;
    }

    public TDst this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.selector.Invoke(this.list[index]);
    }

    public int Count => this.list.Count;

    public IEnumerator<TDst> GetEnumerator()
    {
        for (int i = 0, count = this.list.Count; i < count; ++i)
        {
            yield return this.selector.Invoke(this.list[i]);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
