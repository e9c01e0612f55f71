using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list that keeps its items in ascending order (by the items' own ordering), so that reading it
/// by index goes from the first item in order to the last. Like the keyed sorted list of the base
/// library, it takes no two items that compare equal.
/// </summary>
internal sealed class SortedList<T>
{
    private readonly List<T> items = new List<T>();
    private readonly IComparer<T> comparer = Comparer<T>.Default;

    public int Count => this.items.Count;

    public T this[int index] => this.items[index];

    /// <summary>
    /// Inserts the item at its place in the order.
    /// </summary>
    /// <exception cref="ArgumentException">An item that compares equal is already in the list.</exception>
    public void Add(T item)
    {
        int index = this.items.BinarySearch(item, this.comparer);
        if (index >= 0)
        {
            throw new ArgumentException("An item that compares equal is already in the list.", nameof(item));
        }

        this.items.Insert(~index, item);
    }
}
