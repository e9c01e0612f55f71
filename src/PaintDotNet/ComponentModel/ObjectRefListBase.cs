using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// A list of object references that owns a reference of its own to each item: adding or setting
/// an item takes a new reference to it, and removing, replacing or clearing an item, or disposing
/// the list, releases that reference. Items are compared by their innermost object, so a proxy and
/// the object it wraps count as the same item. Derived classes expose it through typed list
/// interfaces.
/// </summary>
internal abstract class ObjectRefListBase
    : RefTrackedObject,
      IEnumerable
{
    private readonly List<IObjectRef> items = new();

    protected ObjectRefListBase()
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (this.Sync)
            {
                foreach (IObjectRef item in this.items)
                {
                    item.Dispose();
                }

                this.items.Clear();
            }
        }

        base.Dispose(disposing);
    }

    public int Count
    {
        get
        {
            lock (this.Sync)
            {
                return this.items.Count;
            }
        }
    }

    public bool IsReadOnly => false;

    public IObjectRef this[int index] => Get<IObjectRef>(index);

    /// <summary>
    /// The item at the index, without a new reference: it stays valid while it is in the list.
    /// </summary>
    protected T Get<T>(int index)
        where T : class
    {
        lock (this.Sync)
        {
            return (T)this.items[index];
        }
    }

    protected void Set(int index, IObjectRef item)
    {
        ArgumentNullException.ThrowIfNull(item);
        IObjectRef newRef = item.CreateRef();
        IObjectRef oldRef;

        lock (this.Sync)
        {
            VerifyNotDisposed();
            oldRef = this.items[index];
            this.items[index] = newRef;
        }

        oldRef.Dispose();
    }

    public void Add(IObjectRef item)
    {
        ArgumentNullException.ThrowIfNull(item);
        IObjectRef newRef = item.CreateRef();

        lock (this.Sync)
        {
            VerifyNotDisposed();
            this.items.Add(newRef);
        }
    }

    public void Insert(int index, IObjectRef item)
    {
        ArgumentNullException.ThrowIfNull(item);
        IObjectRef newRef = item.CreateRef();

        lock (this.Sync)
        {
            VerifyNotDisposed();
            this.items.Insert(index, newRef);
        }
    }

    public int IndexOf(IObjectRef item)
    {
        if (item is null)
        {
            return -1;
        }

        object innermost = item.GetInnermostRef();

        lock (this.Sync)
        {
            for (int i = 0; i < this.items.Count; ++i)
            {
                if (ReferenceEquals(this.items[i].GetInnermostRef(), innermost))
                {
                    return i;
                }
            }
        }

        return -1;
    }

    public bool Contains(IObjectRef item) => IndexOf(item) >= 0;

    public bool Remove(IObjectRef item)
    {
        IObjectRef removed;

        lock (this.Sync)
        {
            int index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            removed = this.items[index];
            this.items.RemoveAt(index);
        }

        removed.Dispose();
        return true;
    }

    public void RemoveAt(int index)
    {
        IObjectRef removed;

        lock (this.Sync)
        {
            removed = this.items[index];
            this.items.RemoveAt(index);
        }

        removed.Dispose();
    }

    public void Clear()
    {
        IObjectRef[] removed;

        lock (this.Sync)
        {
            removed = this.items.ToArray();
            this.items.Clear();
        }

        foreach (IObjectRef item in removed)
        {
            item.Dispose();
        }
    }

    public void CopyTo<T>(T[] array, int arrayIndex)
        where T : class
    {
        ArgumentNullException.ThrowIfNull(array);

        lock (this.Sync)
        {
            if (arrayIndex < 0 || array.Length - arrayIndex < this.items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            for (int i = 0; i < this.items.Count; ++i)
            {
                array[arrayIndex + i] = (T)this.items[i];
            }
        }
    }

    /// <summary>
    /// Enumerates a snapshot of the items, so the list may change while it is enumerated.
    /// </summary>
    protected IEnumerator<T> GetEnumerator<T>()
        where T : class
    {
        IObjectRef[] snapshot;

        lock (this.Sync)
        {
            snapshot = this.items.ToArray();
        }

        foreach (IObjectRef item in snapshot)
        {
            yield return (T)item;
        }
    }

    public IEnumerator<IObjectRef> GetEnumerator() => GetEnumerator<IObjectRef>();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator<IObjectRef>();
}
