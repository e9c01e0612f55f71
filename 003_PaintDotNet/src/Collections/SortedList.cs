using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list that keeps its items in the order of their comparer (by default their own
/// <see cref="IComparable{T}"/>), like <see cref="SortedList{TKey, TValue}"/> with the item as its
/// own key: adding an item that compares equal to one already held throws.
/// </summary>
internal sealed class SortedList<T>
    : IReadOnlyList<T>
{
    private readonly List<T> items = new List<T>();
    private readonly IComparer<T> comparer;

    public SortedList()
        : this(null)
    {
    }

    public SortedList(IComparer<T>? comparer)
    {
        this.comparer = comparer ?? Comparer<T>.Default;
    }

    public int Count => this.items.Count;

    public T this[int index] => this.items[index];

    public void Add(T item)
    {
        int index = this.items.BinarySearch(item, this.comparer);
        if (index >= 0)
        {
            throw new ArgumentException("An item with the same ordering key has already been added.", nameof(item));
        }

        this.items.Insert(~index, item);
    }

    public List<T>.Enumerator GetEnumerator() => this.items.GetEnumerator();

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
