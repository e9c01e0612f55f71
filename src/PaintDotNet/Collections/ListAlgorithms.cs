using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PaintDotNet.Collections;

internal static class ListAlgorithms
{
    private const int parallelThreshold = 4096;

    /// <summary>
    /// Sorts the list in place by the comparer (not stably). The list and comparer are type
    /// arguments so that struct wrappers are not boxed. Long lists are sorted in two halves at once
    /// and merged.
    /// </summary>
    public static void SortParallel<T, TList, TComparer>(TList list, TComparer comparer)
        where TList : IList<T>
        where TComparer : IComparer<T>
    {
        int count = list.Count;

        if (count < 2)
        {
            return;
        }

        T[] items = new T[count];
        list.CopyTo(items, 0);

        if (count < parallelThreshold)
        {
            Array.Sort(items, comparer);
        }
        else
        {
            int half = count / 2;
            Parallel.Invoke(
                () => Array.Sort(items, 0, half, comparer),
                () => Array.Sort(items, half, count - half, comparer));

            T[] merged = new T[count];
            int left = 0, right = half, dst = 0;

            while (left < half && right < count)
            {
                merged[dst++] = comparer.Compare(items[right], items[left]) < 0 ? items[right++] : items[left++];
            }

            while (left < half)
            {
                merged[dst++] = items[left++];
            }

            while (right < count)
            {
                merged[dst++] = items[right++];
            }

            items = merged;
        }

        for (int i = 0; i < count; ++i)
        {
            list[i] = items[i];
        }
    }
    /// <summary>
    /// Sorts the list in place by the comparer (not stably), on the calling thread. The list and
    /// comparer are type arguments so that struct wrappers are not boxed.
    /// </summary>
    public static void Sort<T, TList, TComparer>(TList list, TComparer comparer)
        where TList : IList<T>
        where TComparer : IComparer<T>
    {
        int count = list.Count;

        if (count < 2)
        {
            return;
        }

        T[] items = new T[count];
        list.CopyTo(items, 0);
        Array.Sort(items, comparer);

        for (int i = 0; i < count; ++i)
        {
            list[i] = items[i];
        }
    }

    /// <summary>
    /// Finds value in the list, which must be sorted ascending. Gives its index when found, else
    /// the bitwise complement of the index where it would be inserted (as Array.BinarySearch).
    /// </summary>
    public static int BinarySearch<T>(IReadOnlyList<T> list, T value)
        where T : IComparable<T>
    {
        int lo = 0;
        int hi = list.Count - 1;

        while (lo <= hi)
        {
            int mid = lo + ((hi - lo) >> 1);
            int order = list[mid].CompareTo(value);

            if (order == 0)
            {
                return mid;
            }
            else if (order < 0)
            {
                lo = mid + 1;
            }
            else
            {
                hi = mid - 1;
            }
        }

        return ~lo;
    }

    /// <summary>Sorts the pooled list in place by the comparer, as the list form above.</summary>
    public static void SortParallel<T, TComparer>(this PooledArrayList<T> list, TComparer comparer)
        where TComparer : IComparer<T>
    {
        SortParallel<T, PooledArrayList<T>, TComparer>(list, comparer);
    }
}
