/*
 * Gets a pinnable view of a list: it reuses a list that is already pinnable, wraps a bare array
 * without copying, and otherwise copies the elements into a pooled list. The flag passed to
 * RefHandle.Create is true only for that pooled copy, the one case where elements are copied.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System.Collections;

namespace PaintDotNet.Collections;

internal static class PinnableListExtensions
{
    public static RefHandle<IPinnableList<T>> AsOrToPinnableList<T>(this IList<T> list)
    {
        if (list is IPinnableList<T> pinnableList)
        {
            return RefHandle.Create(pinnableList, false);
        }
        else if (list is T[] array)
        {
            return RefHandle.Create<IPinnableList<T>>(PinnableList.FromArray(array), false);
        }
        else
        {
            return RefHandle.Create<IPinnableList<T>>(list.ToPooledList(), true);
        }
    }

    public static RefHandle<IPinnableReadOnlyList<T>> AsOrToPinnableReadOnlyList<T>(this IReadOnlyList<T> list)
    {
        if (list is IPinnableReadOnlyList<T> pinnableList)
        {
            return RefHandle.Create(pinnableList, false);
        }
        else if (list is T[] array)
        {
            return RefHandle.Create<IPinnableReadOnlyList<T>>(PinnableList.FromArray(array), false);
        }
        else
        {
            return RefHandle.Create<IPinnableReadOnlyList<T>>(list.ToPooledList(), true);
        }
    }
}
