using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list that is added to rarely and read often: each Add copies the items into a new array, so
/// a snapshot, once taken, never changes and can be walked without a lock while later Adds go on.
/// The caller serializes the Adds.
/// </summary>
internal sealed class CopyOnWriteList<T>
{
    private T[] items = Array.Empty<T>();

    public int Count => this.items.Length;

    public void Add(T item)
    {
        T[] oldItems = this.items;
        T[] newItems = new T[oldItems.Length + 1];
        Array.Copy(oldItems, newItems, oldItems.Length);
        newItems[oldItems.Length] = item;
        this.items = newItems;
    }

    public IReadOnlyList<T> GetSnapshot()
    {
        return Array.AsReadOnly(this.items);
    }
}
