using System.Collections.Generic;

namespace PaintDotNet.Collections;

/// <summary>
/// A list whose members each take a lock on the list, so several threads may add to it, count it
/// and read it at once.
/// </summary>
internal sealed class SynchronizedList<T>
{
    private readonly List<T> items = new();

    private object Sync => this.items;

    public int Count
    {
        get
        {
            lock (Sync)
            {
                return this.items.Count;
            }
        }
    }

    public T this[int index]
    {
        get
        {
            lock (Sync)
            {
                return this.items[index];
            }
        }
    }

    public void Add(T item)
    {
        lock (Sync)
        {
            this.items.Add(item);
        }
    }

    public void Clear()
    {
        lock (Sync)
        {
            this.items.Clear();
        }
    }
}
