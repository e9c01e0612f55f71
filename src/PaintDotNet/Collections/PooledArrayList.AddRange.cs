using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

partial class PooledArrayList<T>
{
    /// <summary>
    /// Appends the items in order: an array or another pooled list in one copy, a collection after
    /// growing once to its count, anything else item by item through its enumerator.
    /// </summary>
    public void AddRange(IEnumerable<T> items)
    {
        switch (items)
        {
            case T[] array:
                AddRange(array);
                break;

            case PooledArrayList<T> list:
                // Growing this list may replace its array, so a list added to itself is copied out
                // first.
                ReadOnlySpan<T> span = new ReadOnlySpan<T>(list.array, 0, list.count);
                AddRange(ReferenceEquals(list, this) ? span.ToArray() : span);
                break;

            case ICollection<T> collection:
                EnsureCapacity(checked(this.count + collection.Count));
                foreach (T item in collection)
                {
                    Add(item);
                }
                break;

            default:
                using (IEnumerator<T> enumerator = items.GetEnumerator())
                {
                    AddRange(enumerator);
                }
                break;
        }
    }
}
